/*
 * Attaches a KilledByManager.KilledBy value to a GameObject as a component.
 */
using UnityEngine;

public class KilledBy : MonoBehaviour
{
	public KilledByManager.KilledBy killedBy;
}
