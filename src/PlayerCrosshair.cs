/*
 * Moves an aiming cursor in world space, either straight to a mouse position clamped to the
 * visible area or by joystick around a moving origin. Update recomputes the visible world edges
 * each frame for that clamp and passes the position to a screen-space image. The owning controller
 * must be linked through OnCrosshairCreated before any move call, and no move happens while that
 * controller is dead. The joystick path keeps the cursor within 3 units of the origin. With the
 * stick released, it pulls the cursor back along the last aimed direction to no closer than 0.8
 * units.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerCrosshair : MonoBehaviour
{
    public Vector3 CursorPosition { get { return currentCursorPosition; } }
    public Vector3 PreviousCursorPosition { get { return previousCursorPosition; } }
    private PlayerController playerController;

    private float distance;
    private float rightBorder;
    private float leftBorder;
    private float topBorder;
    private float bottomBorder;

    /// <summary>
    /// SetCursorPosition updates these two; MoveByMouse writes the transform without touching them.
    /// </summary>
    private Vector3 currentCursorPosition;
    private Vector3 previousCursorPosition;

    private float maxDistanceToAimingCursor = 3f;
    private float minDistanceToAimingCursor = 0.8f;
    private float joystickCursorReturnMovementSpeed = 2f;
    private Vector2 lastAimingDirection;
    private float currentDistanceToCursor;

    private float aimingSpeedMultiplier = 0.5f;
    private float autoAimOffset = 1f;
    private float autoAimNumberOfRays = 5f;
    private float aimAssistStickyFactor = 0.5f;

    private void Awake()
    {
        currentCursorPosition = new Vector3();
        previousCursorPosition = currentCursorPosition;
    }

    void Start()
    {
        // The z offset from the camera serves as the viewport depth, so the edges below lie in the
        // crosshair's own plane.
        distance = (transform.position - Camera.main.transform.position).z;
    }

    public void OnCrosshairCreated(PlayerController playerController)
    {
        this.playerController = playerController;
    }

    void Update()
    {
        //Mouse 
        rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;
        // The edges are recomputed each frame, as the camera can move or change size.
        leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
        topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance)).y;
        bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).y;

        // The image object is found by name every frame; if none exists, the position is not
        // shared.
        if (GameObject.Find("PlayerCrosshairCanvasImage") != null)
        {
            GameObject.Find("PlayerCrosshairCanvasImage").GetComponent<PlayerCrosshairCanvasImage>().currentPos = transform.position;
        }

    }

    

    public void MoveByMouse(float posX, float posY)
    {
        if (!playerController.isDead)
        {
            // Clamps the mouse target to the visible world rectangle.
            if (posX > rightBorder)
            {
                posX = rightBorder;
            }

            if (posX < leftBorder)
            {
                posX = leftBorder;
            }

            if (posY > topBorder)
            {
                posY = topBorder;
            }

            if (posY < bottomBorder)
            {
                posY = bottomBorder;
            }

            transform.position = new Vector2(posX, posY);
        }
    }

    public void MoveByJoystickController(float startPositionX, float startPositionY, float playerActionsTargetMoveX, float playerActionsTargetMoveY)
    {
        if (!playerController.isDead)
        {
            UpdateJoystickCursorPosition(startPositionX, startPositionY, playerActionsTargetMoveX, playerActionsTargetMoveY);
        }
    }


    public void SetCursorPosition(Vector3 worldPosition)
    {
        transform.position = worldPosition;

        previousCursorPosition = currentCursorPosition;
        currentCursorPosition = worldPosition;
    }


    public void UpdateJoystickCursorPosition(float startPosX, float startPosY, float playerActionsTargetMoveX, float playerActionsTargetMoveY)
    {
        // Normalizing makes cursor speed independent of stick tilt; no input stays zero. The last
        // direction is stored after the move, so a release falls back along the previous
        // direction.
        Vector2 dir = new Vector2(playerActionsTargetMoveX, playerActionsTargetMoveY).normalized;

        UpdateJoystickCursorPosition(startPosX, startPosY, dir);
        

        if (dir != Vector2.zero)
        {
            lastAimingDirection = dir;
        }
    }

    public void UpdateJoystickCursorPosition(float startPosX, float startPosY, Vector2 direction)
    {
        Vector2 currentAimingCursorPos = transform.position;
        Vector2 newAimingCursorPos = currentAimingCursorPos + direction * SettingsManager.Instance.CrossHairSpeed * Time.deltaTime;
        Vector2 origoPos = new Vector2(startPosX, startPosY);

        // E.g. a target 3.5 units from the origin is pulled back onto the 3-unit circle in the
        // same direction.
        if (Vector2.Distance(newAimingCursorPos, origoPos) > maxDistanceToAimingCursor)
        {
            newAimingCursorPos = origoPos + (newAimingCursorPos - origoPos).normalized * (maxDistanceToAimingCursor);
            currentDistanceToCursor = maxDistanceToAimingCursor;
        }

        if (direction == Vector2.zero)
        {
            // With the stick released the distance shrinks by 2 units per second, e.g. from 3 to
            // 0.8 in 1.1 seconds.
            currentDistanceToCursor -= joystickCursorReturnMovementSpeed * Time.deltaTime;
            currentDistanceToCursor = Mathf.Max(currentDistanceToCursor, minDistanceToAimingCursor);
            newAimingCursorPos = origoPos + lastAimingDirection.normalized * currentDistanceToCursor;
        }

        // The distance is rederived from the final position for the next frame.
        currentDistanceToCursor = Vector2.Distance(origoPos, newAimingCursorPos);
        SetCursorPosition(newAimingCursorPos);
    }
}
