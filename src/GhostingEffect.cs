using System.Collections;
using UnityEngine;

/// <summary>
/// Leaves a trail of fading copies of this object's sprite where it passes, e.g. during a dash.
/// </summary>
public class GhostingEffect : MonoBehaviour
{
    // Seconds a copy takes to fade out, from half transparent to gone.
    [SerializeField]
    private float fadeTime = 0.3f;

    /// <summary>
    /// Leaves count copies, one every interval seconds, each where the sprite is at that moment.
    /// </summary>
    public void GhostEffect(int count, float interval)
    {
        StartCoroutine(Ghosting(count, interval));
    }

    IEnumerator Ghosting(int count, float interval)
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        for (int i = 0; i < count; i++)
        {
            GameObject ghost = new GameObject("Ghost");
            ghost.transform.position = transform.position;
            ghost.transform.rotation = transform.rotation;
            ghost.transform.localScale = transform.localScale;

            SpriteRenderer ghostSprite = ghost.AddComponent<SpriteRenderer>();
            ghostSprite.sprite = spriteRenderer.sprite;
            // Drawn just behind the sprite it copies.
            ghostSprite.sortingOrder = spriteRenderer.sortingOrder - 1;

            // Scheduled here, so the copy goes even if this object dies before it has faded.
            Destroy(ghost, fadeTime);
            StartCoroutine(Fade(ghostSprite));

            yield return new WaitForSeconds(interval);
        }
    }

    IEnumerator Fade(SpriteRenderer ghostSprite)
    {
        for (float time = 0f; time < fadeTime && ghostSprite != null; time += Time.deltaTime)
        {
            ghostSprite.color = new Color(1f, 1f, 1f, 0.5f * (1f - time / fadeTime));
            yield return null;
        }
    }
}
