using UnityEngine;

/// <summary>
/// Holds no behaviour yet; serves as a typed room content component.
/// </summary>
public class DungeonRoomContent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
