/*
 * On Start, copies the set sorting layer and order onto this object's TrailRenderer, which must be
 * present.
 */
using UnityEngine;

public class RendererSortLayer : MonoBehaviour
{
	public string sortingLayerName = string.Empty;
	public int sortingOrder;

	void Start()
	{
		TrailRenderer trail = GetComponent<TrailRenderer>();
		trail.sortingLayerName = sortingLayerName;
		trail.sortingOrder = sortingOrder;
	}
}
