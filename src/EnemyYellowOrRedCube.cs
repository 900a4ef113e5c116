/*
 * Specializes EnemyMain for a cube enemy that turns by flipping about the y axis and takes damage
 * behind a hit lock. Each Hit overload ends in Dead, called directly offline and sent as a
 * buffered RPC online. Dead then rolls for a pickup, and only one machine spawns it.
 */
using UnityEngine;

public class EnemyYellowOrRedCube : EnemyMain
{
    /// <summary>
    /// Picks facing from the quadrant of angle. 135 lies in (90, 180), so the enemy faces left and
    /// turns 180 degrees about y. -45 lies in (-90, 0], so it faces right.
    /// </summary>
    public override void FaceRight()
    {
        if (player != null && isDead == false)
        {
            // Angles exactly 90, 180 and -90 match no branch, so facingRight keeps its previous
            // value there.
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

    /// <summary>
    /// Sets facing directly instead of from angle. Under the same guard, a missing player or a dead
    /// enemy leaves the pose unchanged.
    /// </summary>
    public override void SetFaceRight(bool facingRight)
    {
        if (player != null && isDead == false)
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
        // While hited stays true, further hits do nothing, so a second bullet in that window deals
        // no damage.
        if (isDead == false && hited == false)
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
                if (PhotonNetwork.offlineMode == true)
                {
                    Dead(bulletAngle);
                }
                else
                {

                     // AllBufferedViaServer sends the call through the server to every client, the
                     // sender included, and keeps it for players who join later.
                     photonView.RPC("Dead", PhotonTargets.AllBufferedViaServer, bulletAngle);
                }
            }


        }



    }


    public override void Hit(int damage,float bulletAngle, PlayerController playerController)
    {
        if (isDead == false && hited == false)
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
                // Only the master awards the points, so the kill is credited once rather than by
                // every client that registers the hit.
                if (PhotonNetwork.isMasterClient == true)
                {
                    IncreasePlayerLevelPoint(playerController);
                }

                if (PhotonNetwork.offlineMode == true)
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

        gameObject.tag = "EnemyDead";
        gameObject.layer = 11;
        enemyCollider.layer = 11;
        shadow.transform.localPosition = new Vector2(0, 0.09f);
        miniMap.SetActive(false);
        InstantiateBlood();
        AudioManager.Instance.EnemyShovelEyeDead();

        LevelManager.Instance.PlaySoundTrack();

        // The int roll is 0 to 8, so a drop happens one time in nine. Online only the master
        // rolls, which gives one drop instead of one per client.
        if (PhotonNetwork.offlineMode == true)
        {
            if (UnityEngine.Random.Range(0, 9) == 0)
            {
                DropItem(UnityEngine.Random.Range(0, 9));
                
            }
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (UnityEngine.Random.Range(0, 9) == 0)
                {
                    DropItem(UnityEngine.Random.Range(0, 9));

                }
            }
        }
        


    }

    

    public void DropItem(int typeOfItem)
    {
        DropPickupAmmo(typeOfItem);
    }

    /// <summary>
    /// Type 0 gives first aid and the other eight types give ammo, so a kill drops first aid with
    /// odds 1/81 and ammo with odds 8/81.
    /// </summary>
    private void DropPickupAmmo(int typeOfItem)
    {


        if (PhotonNetwork.isMasterClient)
        {

            if (typeOfItem == 0)
            {

                PhotonNetwork.Instantiate("MSPickupFirstAid", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);

            }
            else
            {
                PhotonNetwork.Instantiate("MSPickupAmmo", new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity, 0);
            }

        }

    }
}
