/*
 * Handles a dungeon enemy's facing, damage, death and item drops on top of the shared EnemyMain
 * behaviour. Hit lowers EnemyHealth and, at zero health, calls Dead locally offline or as a
 * buffered RPC online; when a PlayerController is passed, the killer is first credited with
 * levelPoint. Dead runs on every client to play effects and disable the enemy, while the drop roll
 * happens only offline or on the master client.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyDungeoneer : EnemyMain
{
    public GameObject weapon;
    
    /// <summary>
    /// Uses the same quadrant rule as the other enemies but is skipped once dead, so a corpse keeps
    /// its last facing; angles of exactly ±90 or ±180 change nothing.
    /// </summary>
    public override void FaceRight()
    {
        if (player != null && !isDead)
        {
            //1st Quad
            if (angle > 0 && angle < 90)
            {
                facingRight = true;   
            }

            //2nd Quad
            if (angle > 90 && angle < 180)
            {
                facingRight = false;
            }

            //3rd Quad
            if (angle < -90 && angle > -180)
            {
                facingRight = false;
            }

            //4th Quad
            if (angle <= 0 && angle > -90)
            {
                facingRight = true;
            }

            if (facingRight)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
        }
    }

    /// <summary>
    /// Sets facing directly rather than from angle, with the same null-target and dead guards.
    /// </summary>
    public override void SetFaceRight(bool facingRight)
    {
        if (player != null && !isDead)
        {
            this.facingRight = facingRight;

            if (facingRight)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
        }
    }

    public override void Hit(int damage, float bulletAngle)
    {
        if (!isDead && !hited)
        {
            hited = true;

            hitTime = hitTimeReset;
            FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);

            AudioManager.Instance.PlayerHitted();
            if (enemyHealth != null)
            {
                enemyHealth.Damage(damage);
            }

            if (enemyHealth.currentHP <= 0)
            {
                if (PhotonNetwork.offlineMode)
                {
                    Dead(bulletAngle);
                }
                else
                {
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
                }
            }
        }
    }

    /// <summary>
    /// Works like the two-argument Hit, but the master also credits playerController with this
    /// enemy's levelPoint before Dead is sent, so the reward is given once.
    /// </summary>
    public override void Hit(int damage, float bulletAngle, PlayerController playerController)
    {
        if (!isDead && !hited)
        {
            hited = true;

            hitTime = hitTimeReset;
            FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);

            AudioManager.Instance.PlayerHitted();
            if (enemyHealth != null)
            {
                enemyHealth.Damage(damage);
            }

            if (enemyHealth.currentHP <= 0)
            {
                if (PhotonNetwork.isMasterClient)
                {
                    IncreasePlayerLevelPoint(playerController);
                }

                if (PhotonNetwork.offlineMode)
                {
                    Dead(bulletAngle);
                }
                else
                {
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
                }
            }
        }
    }

    public void IncreasePlayerLevelPoint(PlayerController playerController)
    {
        playerController.IncreasePlayerLevelPoint(levelPoint);
    }
    
    [PunRPC]
    public override void Dead (float bulletAngle)
    {
        isDead = true;
        animator.SetTrigger("Dead");

        gameObject.tag = "EnemyDead";
        // Both the object and its collider move to layer 11.
        gameObject.layer = 11;

        enemyCollider.layer = 11;

        miniMap.SetActive(false);

        // Removes the held weapon object on each client as Dead runs there.
        Destroy(weapon);
        InstantiateBlood();
        AudioManager.Instance.EnemyShovelEyeDead();

        if (spriteShape != null)
        {
            spriteShape.SetActive(true);
            spriteShape.GetComponentInChildren<GeneralSpriteShape>().OnDead();
        }

        // One death in nine drops an item. A type of 0, with chance 1 in 9, gives first aid and
        // any other type gives ammo, so overall first aid drops in 1 of 81 deaths and ammo in 8 of
        // 81.
        if (PhotonNetwork.offlineMode)
        {
            if (Random.Range(0, 9) == 0)
            {
                DropItem(Random.Range(0,9));
            }
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (Random.Range(0, 9) == 0)
                {
                    DropItem(Random.Range(0, 9));
                }
            }
        }
    }

    public void DropItem(int typeOfItem)
    {
        DropPickupItem(typeOfItem);
    }

    void DropPickupItem(int typeOfItem)
    {
        // Network instantiation happens only on the master.
        if (PhotonNetwork.isMasterClient)
        {
            // first aid
            if (typeOfItem == 0) 
            {
                PhotonNetwork.Instantiate("HSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
            }
            //  ammo
            else
            { 
                PhotonNetwork.Instantiate("HSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
            }
        }
    }
}
