/*
 * Each frame, moves this object to the followed object's x and y shifted by amountX and amountY,
 * with z set to 0.
 */
using UnityEngine;

public class FollowGO : MonoBehaviour {

	public GameObject objectToFollow;
	public float amountX;
    public float amountY;

    void Update()
    {
        if(objectToFollow != null)
        transform.position = new Vector2(objectToFollow.transform.position.x + amountX, objectToFollow.transform.position.y + amountY);

    }
}
