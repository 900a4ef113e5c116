/*
 * Places a screen-space image at the crosshair's world position each frame, clamped to the screen
 * so it stays visible at the edges.
 */
using UnityEngine;

public class PlayerCrosshairCanvasImage : MonoBehaviour
{
    [HideInInspector]
    public Vector2 currentPos;

    void Update()
    {
        this.gameObject.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, currentPos);
        this.gameObject.transform.position = new Vector2(Mathf.Clamp(this.gameObject.transform.position.x, 0, Screen.width), Mathf.Clamp(this.gameObject.transform.position.y, 0, Screen.height));
    }
}
