/*
 * Despawns its object through TrashMan lifeTime seconds after each enable; disabling cancels that
 * pending call.
 */
using UnityEngine;

public class Inactivate : MonoBehaviour
{
    private bool isVisible = false;
    private float elapsedTime;

    public float lifeTime = 0.5f;
    void OnEnable()
    {
        Invoke("Destroy", lifeTime);
    }

    void Destroy()
    {
        TrashMan.despawn(gameObject);
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
