using UnityEngine;

public class SceneCrosshair : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
		transform.position = Input.mousePosition;
		// Keeps the crosshair inside the screen, e.g. x = -20 becomes 0.
		transform.position = new Vector2(Mathf.Clamp(transform.position.x, 0, Screen.width) , Mathf.Clamp(transform.position.y, 0, Screen.height));

	}
}
