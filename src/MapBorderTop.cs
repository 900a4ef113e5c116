/*
 * Sets draw order once at start from the sprite's bottom screen height, so lower sprites draw in
 * front.
 */
using UnityEngine;

public class MapBorderTop : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public int offset;

	private void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sortingOrder = (int)Camera.main.WorldToScreenPoint(spriteRenderer.bounds.min).y * -1 + offset;
	}
}
