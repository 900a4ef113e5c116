using System.Collections;
using UnityEngine;

/// <summary>
/// Persistent singleton that makes sprites flash, e.g. when something is hit. The flashes run as
/// coroutines here, so the flashing object needs no script of its own.
/// </summary>
public class FlashingObject : MonoBehaviour
{
    /// <summary>
    /// Tint of mode 1 flashes.
    /// </summary>
    public Color flashColor = new Color(1f, 0.2f, 0.2f, 1f);
    public static FlashingObject Instance = null;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Flashes the sprite times times: each flash lasts interval seconds, followed by interval
    /// seconds of the normal look. Mode 0 hides the sprite during a flash, mode 1 tints it with
    /// flashColor. The sprite is left visible in its own colour; a sprite destroyed meanwhile ends
    /// the flashing.
    /// </summary>
    public void MakeObjectFlashSprite(SpriteRenderer sprite, int times, float interval, int mode)
    {
        StartCoroutine(FlashSprite(sprite, times, interval, mode));
    }

    private IEnumerator FlashSprite(SpriteRenderer sprite, int times, float interval, int mode)
    {
        Color normalColor = sprite.color;
        for (int i = 0; i < times; i++)
        {
            if (mode == 1)
            {
                sprite.color = flashColor;
            }
            else
            {
                sprite.enabled = false;
            }

            yield return new WaitForSeconds(interval);

            if (sprite == null)
            {
                yield break;
            }
            if (mode == 1)
            {
                sprite.color = normalColor;
            }
            else
            {
                sprite.enabled = true;
            }

            yield return new WaitForSeconds(interval);

            if (sprite == null)
            {
                yield break;
            }
        }
    }
}
