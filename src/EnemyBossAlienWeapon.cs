/*
 * Aims a weapon at the position the boss passes in each frame and spawns pooled enemy bullets at
 * given angles. For the first 0.2 s it turns straight toward the target. After that it eases
 * toward a look rotation each frame, since elapsedTimeToFlip is never reset here. Every firing
 * call goes through InstantiateBullet.
 */
using UnityEngine;

/// <summary>
/// Enemy Boss Alien Weapon Behaviour
/// </summary>
public class EnemyBossAlienWeapon : MonoBehaviour
{
    public float enemyAimSpeed = 5;

    private Vector3 vectorToTarget;
    private float angle;

    public Vector3 playerPosition;

    private Quaternion newRotation;

    private float orientTransform;
    private float orientTarget;

    public float elapsedTimeToFlip;

    void Update()
    {
        elapsedTimeToFlip += Time.deltaTime;

        if (elapsedTimeToFlip >= 0.2f)
        {
            orientTransform = transform.position.x;
            orientTarget = playerPosition.x;

            // The up vector is negated when the weapon lies to the right of the target.
            if (orientTransform > orientTarget)
            {
                newRotation = Quaternion.LookRotation(transform.position - playerPosition, -Vector3.up);
            }
            else
            {
                newRotation = Quaternion.LookRotation(transform.position - playerPosition, Vector3.up); ;
            }

            // Only the z and w parts are kept, so the lerp target is a rotation about z alone.
            newRotation.x = 0.0f;
            newRotation.y = 0.0f;

            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * enemyAimSpeed);
        }
        else
        {
            vectorToTarget = playerPosition - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

            Vector3 rotationTarget = new Vector3(0f, 0f, angle);
            transform.rotation = Quaternion.Euler(rotationTarget);
        }
    }

    public void AttackAnglePlayer()
    {
        // Fires along the weapon's current local z angle, wherever its aim has turned to.
        InstantiateBullet("GBEnemyBoss01BulletWeapon", this.transform.localEulerAngles.z);
    }

    public void AttackAngle(float angleToShoot)
    {
        InstantiateBullet("GBEnemyBoss01BulletWeapon", angleToShoot);
    }

    public void InstantiateBullet(string bulletName, float angleToShoot)
    {
        // Position and angle are set again after spawning. The bullet is flagged as an enemy shot,
        // given a velocity from the same angle, and credited to the MSBossTwo kill type.
        GameObject bulletGameObject = TrashMan.spawn(TrashMan.instance.GBEnemyBoss01BulletWeapon, new Vector2(transform.position.x, transform.position.y), Quaternion.Euler(0, 0, angleToShoot));

        bulletGameObject.transform.position = new Vector2(transform.position.x, transform.position.y);
        bulletGameObject.transform.eulerAngles = new Vector3(0, 0, angleToShoot);

        Bullet bullet = bulletGameObject.transform.gameObject.GetComponent<Bullet>();

        bullet.isEnemyShot = true;

        bullet.SetVelocity(angleToShoot);

        bullet.killedBy = KilledByManager.KilledBy.MSBossTwo;

        AudioManager.Instance.BulletEnemyBossAlienWeapon();
    }
}
