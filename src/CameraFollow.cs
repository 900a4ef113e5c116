/*
 * Keeps the camera on a point between the player and its crosshair. It eases there with
 * SmoothDamp, snaps to a 1/32-unit grid, and zooms the game and liquid cameras toward a size read
 * from SettingsManager. Other scripts reach it through the static Instance to request shakes, and
 * each request sets a flag, a duration and a magnitude. FixedUpdate then adds a random offset and
 * counts the durations down. Explosion requests are refused during a spawn shake, and bullet
 * requests during an explosion shake; a separate coroutine shake moves Camera.main directly and
 * fades out over its last quarter.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour {

    /// <summary>
    /// Per-axis velocity that SmoothDamp reads and updates, so it has to persist between steps for
    /// the easing to stay continuous.
    /// </summary>
    private Vector2 velocity;
    private bool shakeBullet, shakeExplosion, shakeSpawn;
    /// <summary>
    /// Largest offset, in world units, added on each axis while any shake flag is set; each shake
    /// request overwrites it.
    /// </summary>
    private float shakeAmount = 0.1f;
    public static CameraFollow Instance;
    public PlayerController playerController;
    public Camera gameCamera, liquidCamera;
    public float smooth = 0.3f;
    public ShakeAmountType shakeAmountType = ShakeAmountType.ShakeAmountBulletRevolver;

    public enum ShakeAmountType
    {
        ShakeAmountBulletRevolver,
        ShakeAmountBulletMachineGun,
        ShakeAmountBulletBazooka
    }

    /// <summary>
    /// Countdowns in seconds. FixedUpdate lowers all of them every step and clears the matching
    /// flag once one reaches zero.
    /// </summary>
    private float shakeBulletTime = 0.08f, shakeExplosionTime = 0.08f, shakeSpawnTime = 0.08f;
    public float smoothSpeed = 0.3f ;
    private Vector2 newPosition = Vector2.zero;
    private float amount = 2f;
    /// <summary>
    /// Grid density for RoundToNearestPixel, so positions snap to multiples of 1/32 unit.
    /// </summary>
    private int pixelsPerUnity = 32;


    void Awake()
    {
        // Only the first instance to wake becomes Instance; later ones leave it unchanged.
        if (Instance == null)
        {
                Instance = this;
        }
    
    }

    void Start()
    {
        velocity = new Vector2(0.5f, 0.5f);
        gameCamera.orthographicSize = 20f;

        // With light effect style 0, the liquid camera and the object named TerrainPlane are
        // switched off.
        if (SettingsManager.Instance.LightEffectStyle == 0)
        {
            liquidCamera.gameObject.SetActive(false);
            GameObject.Find("TerrainPlane").SetActive(false);
        }
        else
        {
            liquidCamera.orthographicSize = 20f;
        }
    }

    void FixedUpdate() {

        // Each step moves the size by 5 * Time.deltaTime of the remaining gap. With a 0.02 s step
        // that is 10%, so going from 20 toward 30 gives 21, then 21.9.
        gameCamera.orthographicSize = Mathf.Lerp(gameCamera.orthographicSize, SettingsManager.Instance.OrthographicSizeAdventurePC, 5 * Time.deltaTime);

        if (liquidCamera != null)
            liquidCamera.orthographicSize = Mathf.Lerp(liquidCamera.orthographicSize, SettingsManager.Instance.OrthographicSizeAdventurePC, 5 * Time.deltaTime);        

        if (playerController != null && playerController.playerCrosshair != null)
        {

            // Without an input device the divisor is 3: player x 10 and crosshair x 16 give a
            // target of 10 + 6 / 3 = 12. With a device the divisor is 4.8, giving 11.25, which
            // keeps the camera closer to the player.
            if (playerController.playerActions.Device == null)
            {
                amount = 3f;
            }
            else
            {
                amount = 4.8f;
            }
            // In the two DownWell modes x is not eased, so newPosition.x keeps its last value and
            // the camera follows only vertically.
            if (GameManager.Instance.gameModeType != GameManager.GameModeType.DownWellMS && GameManager.Instance.gameModeType != GameManager.GameModeType.DownWellGB)
            {
                newPosition.x = Mathf.SmoothDamp(transform.position.x, (playerController.playerCrosshair.transform.position.x - playerController.transform.position.x) / amount + playerController.transform.position.x, ref velocity.x, smooth);
            }
            newPosition.y = Mathf.SmoothDamp(transform.position.y, (playerController.playerCrosshair.transform.position.y - playerController.transform.position.y) / amount + playerController.transform.position.y, ref velocity.y, smooth);
            // Snapping after easing keeps the camera on whole pixels.
            newPosition.x = RoundToNearestPixel(newPosition.x, pixelsPerUnity);
            newPosition.y = RoundToNearestPixel(newPosition.y, pixelsPerUnity);
        }

        // Runs even without a player or crosshair, reusing newPosition from the last step (zero
        // before any).
        transform.position = new Vector3(newPosition.x, newPosition.y, transform.position.z);

        Vector3 cameraPosition = Camera.main.transform.position;

        if (shakeBullet || shakeExplosion || shakeSpawn)
        {
            // Each axis draws its own random point in the unit sphere, so offsets stay within plus
            // or minus shakeAmount; z is fixed at -10.
            transform.localPosition = new Vector3(cameraPosition.x + Random.insideUnitSphere.x * shakeAmount, cameraPosition.y + Random.insideUnitSphere.y * shakeAmount, -10f);
        }

        shakeBulletTime -= Time.deltaTime;
        if (shakeBullet && shakeBulletTime <= 0f)
        {
            shakeBullet = false;            
        }

        shakeExplosionTime -= Time.deltaTime;
        if (shakeExplosion && shakeExplosionTime <= 0f)
        {
            shakeExplosion = false;
        }

        shakeSpawnTime -= Time.deltaTime;
        if (shakeSpawn && shakeSpawnTime <= 0f)
        {
            shakeSpawn = false;
        }
    }

    /// <summary>
    /// Ignored while an explosion shake runs, and the parameter hides the field of the same name.
    /// Magnitude is a base times CameraShake times 0.01, so with CameraShake 100 a revolver gives
    /// 0.15, a machine gun 0.08 and a bazooka 0.2.
    /// </summary>
    public void ShakeCameraBullet(ShakeAmountType shakeAmountType)
    {
        if (!shakeExplosion)
        {
            shakeBullet = true;

            switch (shakeAmountType)
            {
                case ShakeAmountType.ShakeAmountBulletRevolver:
                    shakeBulletTime = 0.15f;
                    shakeAmount = (0.15f * SettingsManager.Instance.CameraShake) * 0.01f;
                
                    break;

                case ShakeAmountType.ShakeAmountBulletMachineGun:
                    shakeBulletTime = 0.15f;
                    shakeAmount = (0.08f * SettingsManager.Instance.CameraShake) * 0.01f;

                    break;

                case ShakeAmountType.ShakeAmountBulletBazooka:
                    shakeBulletTime = 0.15f;
                    shakeAmount = (0.2f * SettingsManager.Instance.CameraShake) * 0.01f;
                    break;
            }
        }
    }

    /// <summary>
    /// Ignored while a spawn shake runs; otherwise lasts 0.2 s.
    /// </summary>
    public void ShakeCameraExplosion()
    {
        if (!shakeSpawn)
        {
            shakeExplosion = true;
            shakeExplosionTime = 0.2f;
            shakeAmount = (0.15f * SettingsManager.Instance.CameraShake) * 0.01f;
        }
    }

    /// <summary>
    /// Always takes effect, lasts 1 s and replaces any magnitude already set.
    /// </summary>
    public void ShakeSpawn()
    {
        shakeSpawn = true;
        shakeSpawnTime = 1f;
        shakeAmount = (0.17f * SettingsManager.Instance.CameraShake) * 0.01f;
    }

    
    //Another way
    public void ShakeCam(float shakeDuration, float shakeMagnitude)
    {
        StartCoroutine(Shake(shakeDuration, shakeMagnitude));
    }

    IEnumerator Shake(float shakeDuration, float shakeMagnitude)
    {
        float elapsed = 0.0f;

        Vector3 originalCamPos = Camera.main.transform.position;

        while (elapsed < shakeDuration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / shakeDuration;
            // The damper stays 1 for the first 75% of the time, then falls linearly to 0. At 87.5%
            // of the time it is 1 - (4 * 0.875 - 3) = 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= shakeMagnitude * damper;
            y *= shakeMagnitude * damper;

            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }

        // Restores the starting position. With a duration of zero or less the loop is skipped and
        // only this line runs.
        Camera.main.transform.position = originalCamPos;
    }

    /// <summary>
    /// Returns 0 when either object is null; the distance uses x and y only.
    /// </summary>
    private float GetDistance(GameObject first, GameObject second)
    {
        if (first == null || second == null)
        {
            return 0f;
        }
        else
        {
            return Vector2.Distance(first.transform.position, second.transform.position);
        }
    }


    private float GetDistancePoints(float pointA, float pointB)
    {
        return (pointB - pointA);
    }

    /// <summary>
    /// Returns the mean of the vectors, or zero for a null or empty array.
    /// </summary>
    public Vector3 CenterOfVectors(Vector3[] vectors)
    {
        Vector3 sum = Vector3.zero;

        if (vectors == null || vectors.Length == 0)
        {
            return sum;
        }

        foreach (Vector3 vec in vectors)
        {
            sum += vec;
        }

        return sum / vectors.Length;
    }

    public static float RoundToNearestPixel(float unityUnits, int pixelsPerUnity)
    {
        float valueInPixels = unityUnits * pixelsPerUnity;
        valueInPixels = Mathf.Round(valueInPixels);
        // With 32 units per pixel, 1.23 * 32 = 39.36, which rounds to 39, and 39 / 32 gives
        // 1.21875.
        float roundedUnityUnits = valueInPixels * (1 / (float)pixelsPerUnity);
        return roundedUnityUnits;
    }

    public void TransitionClose()
    {
   

    }

    public void TransitionOpen()
    {
        

    }
}
