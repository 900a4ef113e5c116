/*
 * Handles a pig enemy's facing, damage, death and drops on top of EnemyMain. Hit lowers
 * EnemyHealth and, at zero, triggers Dead directly offline or as a buffered RPC online; when a
 * PlayerController is passed, the master first credits the killer with level points. Dead runs on
 * each client for its effects, including an explosion, and rolls for a drop only offline or on the
 * master.
 */
using UnityEngine;

public class EnemyPig : EnemyMain
{
    /// <summary>
    /// Facing follows the quadrant of angle: a target at offset (1, -1) gives -45°, which falls in
    /// the fourth quadrant, so the pig faces right with a y rotation of 0.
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
    /// Sets facing directly rather than from angle; nothing changes without a target or after
    /// death.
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

    /// <summary>
    /// Ignores hits while dead or while hited is set. At zero health the buffered RPC also reaches
    /// clients that join later.
    /// </summary>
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
    /// Adds a levelPoint credit for the killer, given only on the master so it happens once, before
    /// Dead is sent.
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
    
    /// <summary>
    /// Runs on every client; both the object and its collider move to layer 11, and blood and
    /// explosion effects spawn locally on each client.
    /// </summary>
    [PunRPC]
    public override void Dead (float bulletAngle)
    {
        isDead = true;
        animator.SetTrigger("Dead");

        gameObject.tag = "EnemyDead";
        gameObject.layer = 11;

        enemyCollider.layer = 11;

        miniMap.SetActive(false);

        InstantiateBlood();
        InstantiateExplosion();

        AudioManager.Instance.EnemyShovelEyeDead();

        if (spriteShape != null)
        {
            spriteShape.SetActive(true);
            spriteShape.GetComponentInChildren<GeneralSpriteShape>().OnDead();
        }

        // The drop roll is one in nine and runs only offline or on the master, so the network
        // pickup is created once.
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
            if (typeOfItem == 0) // first aid
            {
                PhotonNetwork.Instantiate("HSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
            }
            else
            { 
                PhotonNetwork.Instantiate("HSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
            }
        }
    }

    /// <summary>
    /// Spawns the HSExplosion effect through TrashMan.spawn on the client that calls it and sets
    /// the effect to the enemy's position.
    /// </summary>
    public void InstantiateExplosion()
    {
        GameObject explosionClone = TrashMan.spawn(TrashMan.instance.HSExplosion, transform.position, Quaternion.identity);
        explosionClone.transform.position = transform.position;
    }
}
