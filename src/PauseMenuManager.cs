using UnityEngine;

/// <summary>
/// Per-scene pause menu, on the object named "PauseMenuManager". Escape opens and closes it while
/// pausing is allowed (a dead player cannot pause); while it is open the up and down arrows move
/// the focus along the buttons' up and down links. Players ignore their input while it is open.
/// Opening it stops time (Time.timeScale 0); closing it sets it back to 1.
/// </summary>
public class PauseMenuManager : MonoBehaviour
{
    public bool isPaused;
    public bool canPause = true;
    /// <summary>
    /// The selected button; set in the scene to the one selected when the menu first opens.
    /// </summary>
    public MenuManagerButton focusedButton;

    /// <summary>
    /// Always overwritten, so Instance points to the current scene's menu.
    /// </summary>
    public static PauseMenuManager Instance = null;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (canPause && Input.GetKeyDown(KeyCode.Escape))
        {
            isPaused = !isPaused;
            Time.timeScale = isPaused ? 0f : 1f;
        }

        if (isPaused && focusedButton != null)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow) && focusedButton.up != null)
            {
                focusedButton = focusedButton.up;
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow) && focusedButton.down != null)
            {
                focusedButton = focusedButton.down;
            }
        }
    }
}
