using UnityEngine;

/// <summary>
/// Holds no behaviour yet; rooms keep lists of this type.
/// </summary>
public class Entity : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
