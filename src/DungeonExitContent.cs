using UnityEngine;

/// <summary>
/// Holds no behaviour yet; serves as a typed content component for exits.
/// </summary>
public class DungeonExitContent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
