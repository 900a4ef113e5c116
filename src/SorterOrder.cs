/*
 * Each frame after updates, sets the sprite's sorting order to its bottom edge's negated screen y,
 * so lower sprites draw in front.
 */
using UnityEngine;

public class SorterOrder : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public int sortingOrder;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void LateUpdate()
    {
        // Truncates before negating: a bottom edge at screen y 120.7 gives 120, so the order is
        // -120.
        sortingOrder = (int)Camera.main.WorldToScreenPoint(spriteRenderer.bounds.min).y * -1;
        spriteRenderer.sortingOrder = sortingOrder;
    }

}
