/*
 * Gives a light a random color and alpha each time it is enabled, then lowers its z by one unit
 * every 0.02 s.
 */
using UnityEngine;
using System;
using System.Collections;

public class ExplosionPointLight : MonoBehaviour {

	void OnEnable () {
		this.gameObject.GetComponent<Light> ().color = new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256));
		StartCoroutine (IncreasePositionZ());
	}

	IEnumerator IncreasePositionZ () {
		// From z 0 the loop runs 11 steps, ending at -11 after about 0.22 s.
		while (this.gameObject.transform.position.z >= -10.0f) {
			yield return new WaitForSeconds (0.02f);
			this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z - 1);
		}
	}
}
