/*
 * Gives an object a sprite shape that pulses, restyles or shrinks away. Start tags the object and
 * checks the BetterTags tags on it or a parent: player shapes get an endless pulse that swells by
 * 0.05 per axis, and obstacle shapes one that swells by 0.03. SetSpriteShape picks the sprite and
 * base scale from the level's light effect style, and in styles 2 and 3 it hides the shape on
 * enemies, bullets and items. OnDead plays a shrink-to-nothing animation.
 */
using UnityEngine;
using System.Collections;
using BetterTags;

public class GeneralSpriteShape : MonoBehaviour
{
    [HideInInspector]
    public float localScaleX =1;
    [HideInInspector]
    public float localScaleY =1;
    public float localScaleXCircularLiquid =0.7f;
    public float localScaleYCircularLiquid =0.7f;
    public float localScaleXCircularOneColor = 1f;
    public float localScaleYCircularOneColor = 1f;
    public float localScaleXCircularTwoColors = 1f;
    public float localScaleYCircularTwoColors = 1f;

    void Start()
    {
        gameObject.tag = "SpriteShape";

        // GetComponentInParent also checks this object itself, and with no Tag found no pulse
        // starts.
        Tag tag = GetComponentInParent<Tag>();

        if (tag != null)
        {
          if (tag.HasTag("BetterTagPlayer"))
            {
                StartCoroutine(ScaleSpriteShapePlayer());

            }
            // This is not an else, so an object carrying both tags runs both pulses at once and
            // each step then adds 0.08.
            if (tag.HasTag("BetterTagObstacle"))
            {
                StartCoroutine(ScaleSpriteShapeObstacle());

            }
        }


    }

    /// <summary>
    /// Scales up twice and then down twice, so each cycle nets zero and the scale swings around the
    /// base it had when the cycle began. The waits are far shorter than a frame, and WaitForSeconds
    /// resumes no earlier than the next frame, so in practice one step lands per frame, e.g. 1 →
    /// 1.05 → 1.1 → 1.05 → 1 over four frames.
    /// </summary>
    IEnumerator ScaleSpriteShapePlayer()
    {
        while (true)
        {
            for (int i = 0; i < 2; i++)
            {

                transform.localScale += new Vector3(0.05f,0.05f, 0);

                yield return new WaitForSeconds(Random.Range(0.00000000000001f, 0.00000000000005f));
            }
            for (int i = 0; i < 2; i++)
            {

                transform.localScale -= new Vector3(0.05f, 0.05f, 0);

                yield return new WaitForSeconds(Random.Range(0.00000000000001f, 0.00000000000005f));
            }
           

        }
    }
    /// <summary>
    /// Same four-step cycle as the player pulse with a smaller step, e.g. 1 → 1.03 → 1.06 → 1.03 →
    /// 1.
    /// </summary>
    IEnumerator ScaleSpriteShapeObstacle()
    {
        while (true)
        {
            for (int i = 0; i < 2; i++)
            {

                transform.localScale += new Vector3(0.03f, 0.03f, 0);

                yield return new WaitForSeconds(Random.Range(0.00000000000001f, 0.00000000000005f));
            }
            for (int i = 0; i < 2; i++)
            {

                transform.localScale -= new Vector3(0.03f, 0.03f, 0);

                yield return new WaitForSeconds(Random.Range(0.00000000000001f, 0.00000000000005f));
            }


        }
    }

    public void OnDead()
    {
        StartCoroutine(OnDeadCoroutine());
    }

    /// <summary>
    /// Jumps to scale 3, waits a random 0.01 to 0.02 s, then takes off 0.5 about once per frame: 3,
    /// 2.5, 2, 1.5, 1, 0.5, 0, stopping once x is no longer above 0. Assigning a Vector2 also sets
    /// z to 0.
    /// </summary>
    IEnumerator OnDeadCoroutine()
    {
        gameObject.transform.localScale = new Vector2(3, 3);
        yield return new  WaitForSeconds(Random.Range(0.01f,0.02f));
        while (gameObject.transform.localScale.x > 0)
        {
            gameObject.transform.localScale -= new Vector3(0.5f,0.5f,0);
            yield return new WaitForSeconds(0.000001f);
        }
    }

    /// <summary>
    /// Sets the sprite shape to the effect style of the level and scales it.
    /// For some styles, the shape is hidden on enemies, bullets and items.
    /// </summary>
    public void SetSpriteShape()
    {
        Tag tag= GetComponentInParent<Tag>();
        // Only styles 1 to 5 are handled; any other value leaves sprite and scale as they are.
        // Each case replaces localScale outright with z set to 0, and a running pulse then swings
        // around that new scale.
        switch (LevelManager.Instance.lightEffectStyle)
        {
            //liquido pasivo
            case 1:
                gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeCircularLiquid;
                gameObject.transform.localScale = new Vector3(localScaleXCircularLiquid, localScaleYCircularLiquid, 0);

                break;
                //geometrical
            case 2:
                gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeCircularOneColor;
                gameObject.transform.localScale = new Vector3(localScaleXCircularOneColor, localScaleYCircularOneColor, 0);
                // In this style enemies, bullets and items lose their shape entirely; deactivating
                // the object and stopping coroutines also ends any pulse.
                if (tag != null)
                {
                    if (tag.HasTag("BetterTagEnemyLive")
                        || tag.HasTag("BetterTagEnemyDead")
                        || tag.HasTag("BetterTagEnemyLiveBoss")
                        || tag.HasTag("BetterTagBullet")
                        || tag.HasTag("BetterTagItem"))
                    {
                        gameObject.SetActive(false);
                        StopAllCoroutines();
                    }
                }
                if (tag != null)
                    if (tag.HasTag("BetterTagPlayer"))
                        Debug.Log("Player: " + this.transform.localScale);
                break;
                //liquido activo
            case 3:
                gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeCircularTwoColors;
                gameObject.transform.localScale = new Vector3(localScaleXCircularTwoColors, localScaleYCircularTwoColors, 0);
                if (tag != null)
                {
                    if (tag.HasTag("BetterTagEnemyLive")
                        || tag.HasTag("BetterTagEnemyDead")
                        || tag.HasTag("BetterTagEnemyLiveBoss")
                        || tag.HasTag("BetterTagBullet")
                        || tag.HasTag("BetterTagItem"))
                    {
                        gameObject.SetActive(false);
                        StopAllCoroutines();
                    }
                }
                break;
            // Styles 4 and 5 reuse the one-color scale fields and hide the shape on no object.
            case 4:
                gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeElipseOneColor;
                gameObject.transform.localScale = new Vector3(localScaleXCircularOneColor, localScaleYCircularOneColor, 0);

                break;
            case 5:
                gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeElipseThreeColors;
                gameObject.transform.localScale = new Vector3(localScaleXCircularOneColor, localScaleYCircularOneColor, 0);
                break;

        }
    }
}
