/*
 * Aims one of the boss's rocket launchers at the player whose number the boss assigns, finding
 * that player again by tag every frame, and fires a rocket that is handed the same player object.
 * Aiming snaps to the target while elapsedTimeToFlip is under 0.2 s and eases afterwards; with no
 * matching player the launcher does not rotate.
 */
using UnityEngine;

public class EnemyBossOneRocketLauncher : MonoBehaviour
{
    Vector3 vectorToTarget;
    float angle;
    public GameObject playerGo;
    public byte playerNumber;

    Quaternion newRotation;

    public float enemyAimSpeed = 5f;

    float orientTransform;
    float orientTarget;

    public float elapsedTimeToFlip;

    void Update()
    {
        elapsedTimeToFlip += Time.deltaTime;

        GetPlayer(playerNumber);

        // At 60 fps with the default speed 5, each frame covers about 8% of the remaining
        // rotation.
        if (elapsedTimeToFlip >= .2f && playerGo != null)
        {
            orientTransform = transform.position.x;
            orientTarget = playerGo.transform.position.x;

            if (orientTransform > orientTarget)
            {
                newRotation = Quaternion.LookRotation(transform.position - playerGo.transform.position, -Vector3.up);
            }
            else
            {
                newRotation = Quaternion.LookRotation(transform.position - playerGo.transform.position, Vector3.up);
            }

            newRotation.x = 0;
            newRotation.y = 0;

            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * enemyAimSpeed);
        }
        else if (playerGo != null)
        {
            vectorToTarget = playerGo.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            Vector3 targetRot = new Vector3(0, 0, angle);

            transform.rotation = Quaternion.Euler(targetRot);
        }
    }

    public void Attack()
    {
        InstantiateBullet("MSEnemyBoss01BulletRocket", transform.localEulerAngles.z);
    }

    public void InstantiateBullet(string bulletName, float angleToShoot)
    {
        GameObject bullet = TrashMan.spawn(TrashMan.instance.MSEnemyBoss01BulletRocket, new Vector2(transform.position.x, transform.position.y), Quaternion.Euler(0, 0, angleToShoot));
        bullet.transform.position = new Vector2(transform.position.x, transform.position.y);
        bullet.transform.eulerAngles = new Vector3(0, 0, angleToShoot);
        // The pooled rocket is activated before its scripts are configured.
        bullet.SetActive(true);

        Bullet bulletScript = bullet.transform.gameObject.GetComponent<Bullet>();
        
        bulletScript.isEnemyShot = true;

        bulletScript.killedBy = KilledByManager.KilledBy.MSBossOne;

        BulletRocket bulletRocket = bullet.GetComponent<BulletRocket>();

        bulletRocket.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angleToShoot));

        // The rocket gets the object this launcher is tracking, so both follow the same player.
        bulletRocket.playerGo = playerGo;

        AudioManager.Instance.BulletEnemyBoss01Rocket();
    }

    /// <summary>
    /// Checks every tagged player for a matching number; if several match the last one wins, and if
    /// none match playerGo keeps its previous value.
    /// </summary>
    public void GetPlayer(byte playerNumber)
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].GetComponent<PlayerController>().playerNumber == playerNumber)
            {
                playerGo = players[i];
            }
        }
    }
}
