/*
 * Component holding a damage value, editable in the inspector and defaulting to 1.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour {
	public int damage = 1;
}
