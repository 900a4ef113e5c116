/*
 * Handles a ghost enemy's facing, damage and death on top of the shared enemy base. A hit flashes
 * the sprite, plays a sound and subtracts HP. When HP reaches zero or below, Dead runs directly
 * offline, or online as a buffered RPC on every client. Dead leaves the body in place, and only
 * the master client may roll for a networked pickup, so a kill drops at most one item.
 */
using UnityEngine;

public class EnemyGhostHuman : EnemyMain
{
    public override void FaceRight()
    {
        // Angles of exactly 90, 180 and -90 match no band, so facingRight keeps its previous
        // value there.
        if (player != null && !isDead)
        {
            // The bands split at the vertical: 45 and -30 face right, while 135 and -120 face
            // left. Angles above 180, or at or below -180, also match no band.
            if (angle > 0 && angle < 90)
            {
                facingRight = true;
            }
            if (angle > 90 && angle < 180)
            {
                facingRight = false;
            }

            if (angle < -90 && angle > -180)
            {
                facingRight = false;
            }

            if (angle <= 0 && angle > -90)
            {
                facingRight = true;
            }

            if (facingRight == true)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }


        }
    }

    public override void SetFaceRight(bool facingRight)
    {
        if (player != null && !isDead)
        {
            this.facingRight = facingRight;
            if (facingRight == true)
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
        // While hited stays true, later hits are ignored entirely, damage included.
        if (!isDead && !hited)
        {
            hited = true;
            hitTime = hitTimeReset;
            FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, .025f, 0);
            AudioManager.Instance.PlayerHitted();

            if (enemyHealth != null)
            {
                enemyHealth.Damage(damage);
            }
            // Zero counts as dead, and so does overshoot: a 1 HP enemy hit for 3 ends at -2.
            if (enemyHealth.currentHP <= 0)
            {
                if (PhotonNetwork.offlineMode)
                {
                    Dead(bulletAngle);
                }
                else
                {
                    // Because the RPC is buffered via the server, it also reaches players who join
                    // later. The sender runs it when the server relays it back.
                    photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
                }
            }
        }
    }

    public override void Hit(int damage, float bulletAngle, PlayerController playerController)
    {
        if (!isDead && !hited)
        {
            hited = true;
            hitTime = hitTimeReset;
            FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, .025f, 0);
            AudioManager.Instance.PlayerHitted();
            if (enemyHealth != null)
            {
                enemyHealth.Damage(damage);
            }
            if (enemyHealth.currentHP <= 0)
            {
                // Only the master client awards level points, so clients that are not master add
                // nothing.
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
    public override void Dead(float bulletAngle)
    {
        isDead = true;
        animator.SetTrigger("Dead");
        // Tag, layer and the collider's layer switch together, and the minimap marker is hidden in
        // the same step.
        gameObject.tag = "EnemyDead";
        gameObject.layer = 11;
        enemyCollider.layer = 11;
        shadow.transform.localPosition = new Vector2(0, .09f);
        miniMap.SetActive(false);

        InstantiateBlood();
        AudioManager.Instance.EnemyShovelEyeDead();
        if (PhotonNetwork.offlineMode)
        {
            // The int overload of Random.Range excludes its upper bound, so this is 0..8: a 1 in 9
            // drop chance. Inside DropItem, the second roll gives first aid 1 time in 9 and ammo
            // otherwise.
            if (Random.Range(0, 9) == 0)
            {
                DropItem(Random.Range(0, 9));
            }
        }
        else
        {
            // Dead runs on every client through the RPC, so only the master rolls. Otherwise each
            // client could spawn its own pickup.
            if (PhotonNetwork.isMasterClient && Random.Range(0, 9) == 0)
            {
                DropItem(Random.Range(0, 9));
            }
        }


    }

    public void DropItem(int typeOfItem)
    {
        DropPickupAmmo(typeOfItem);
    }

    private void DropPickupAmmo(int typeOfItem)
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (typeOfItem == 0)
            {
                // PhotonNetwork.Instantiate creates the pickup for all clients at the enemy's x
                // and y, with z forced to 0.
                PhotonNetwork.Instantiate("MSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
            }
            else
            {
                PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
            }
        }

    }
}
