/*
 * Holds an enemy's HP, reset to maxHP in Awake, and syncs it over Photon: the writing side sends
 * currentHP and the others overwrite theirs.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour {

    public int currentHP = 1;
    public int maxHP = 1;

    private void Awake()
    {
        currentHP = maxHP;
    }

    public void Damage(int damageCount)
    {
        // There is no clamping: 1 HP minus 3 gives -2, and Increase can exceed maxHP.
        currentHP = currentHP - damageCount;
    }

    public void Increase(int increaseCount)
    {
        currentHP = currentHP + increaseCount;
    }

    public void SetHealth(int health)
    {
        currentHP = health;
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        SerializeState(stream, info);
    }

    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(currentHP);
        }
        else
        {
            currentHP = (int)stream.ReceiveNext();
        }
    }

}
