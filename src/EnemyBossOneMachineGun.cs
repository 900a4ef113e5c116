/*
 * Aims one of the boss's machine guns at playerPosition, which the boss sets each frame, and
 * spawns an enemy bullet along the gun's current angle when Attack is called. While
 * elapsedTimeToFlip is under 0.2 s the gun snaps straight to the target angle; after that it eases
 * toward it.
 */
using UnityEngine;

public class EnemyBossOneMachineGun : MonoBehaviour
{
    Vector3 vectorToTarget;
    float angle;
    public Vector3 playerPosition;

    public float enemyAimSpeed = 2f;

    Quaternion newRotation;

    float orientTransform;
    float orientTarget;

    public float elapsedTimeToFlip;

    void Update()
    {
        elapsedTimeToFlip += Time.deltaTime;
        if (elapsedTimeToFlip >= .2f)
        {
            orientTransform = transform.position.x;
            orientTarget = playerPosition.x;

            if (orientTransform > orientTarget)
            {
                // The look vector points from the target to the gun, and the up axis flips with
                // the side the target is on. Zeroing x and y keeps only the rotation about Z. Lerp
                // then closes deltaTime × enemyAimSpeed of the gap each frame, about 3% per frame
                // at 60 fps with the default 2.
                newRotation = Quaternion.LookRotation(transform.position - playerPosition, -Vector3.up);
            }
            else
            {
                newRotation = Quaternion.LookRotation(transform.position - playerPosition, Vector3.up);
            }

            newRotation.x = 0;
            newRotation.y = 0;

            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * enemyAimSpeed);
        }
        else
        {
            vectorToTarget = playerPosition - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            Vector3 targetRot = new Vector3(0, 0, angle);

            transform.rotation = Quaternion.Euler(targetRot);
        }
    }

    /// <summary>
    /// Fires along the gun's current local Z angle.
    /// </summary>
    public void Attack()
    {
        InstantiateBullet("MSEnemyBoss01BulletMachineGun", transform.localEulerAngles.z);
    }

    public void InstantiateBullet(string bulletName, float angleToShoot)
    {
        GameObject bullet = TrashMan.spawn(TrashMan.instance.MSEnemyBoss01BulletMachineGun, new Vector2(transform.position.x, transform.position.y), Quaternion.Euler(0, 0, angleToShoot));
        bullet.transform.position = new Vector2(transform.position.x, transform.position.y);
        bullet.transform.eulerAngles = new Vector3(0, 0, angleToShoot);

        Bullet bulletScript = bullet.transform.gameObject.GetComponent<Bullet>();

        // Marks the shot as enemy fire; EnemyBullet reacts only to bullets without this flag.
        bulletScript.isEnemyShot = true;
        bulletScript.SetVelocity (angleToShoot);

        bulletScript.killedBy = KilledByManager.KilledBy.MSBossOne;

        AudioManager.Instance.BulletMachineGunTwo();
    }
}
