/*
 * Runs a networked enemy's ranged attack. Only on the master client, Update counts up a timer.
 * When the timer passes a threshold drawn between the two reset fields, Update checks that the
 * enemy is visible and can raycast a player within 8 units, then turns the enemy to face. It then
 * fires one of three yellow patterns, picked at random. Each pattern, whether fired at once or
 * spread over a coroutine, sends every bullet through InstantiateBullet, which takes its aim and
 * killer type from the EnemyMain fetched in Start.
 */
using UnityEngine;
using System.Collections;

public class EnemySpiderFlyShoot : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last attack check. It is reset to zero each time the threshold is reached,
    /// whether or not a shot follows.
    /// </summary>
    private float lookForSpottedPLayer;
    /// <summary>
    /// Bounds for the threshold. Update draws a new value in this range every frame, not once per
    /// cycle.
    /// </summary>
    public float lookForSpottedPLayerResetMin = 1f;
    public float lookForSpottedPLayerResetMax = 3f;

    private EnemyMain enemyMain;
    private EnemyMovement enemyMovement;

    void Start()

    {
     
        // Components are fetched on every client, so a client that becomes master later can
        // shoot too.
        enemyMain = GetComponent<EnemyMain>();
        enemyMovement = GetComponent<EnemyMovement>();
    }

    void Update()
    {

        if (PhotonNetwork.isMasterClient)
        {
            lookForSpottedPLayer += Time.deltaTime;
            // Because the threshold is drawn again each frame, the check can fire as soon as the
            // timer passes Min. At 1.5 s a draw of 2.4 fails, but a draw of 1.2 on the next frame
            // succeeds. So intervals lean toward the low end, and with Min not above Max they
            // never run past Max.
            if (lookForSpottedPLayer >= Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax))
            {
                lookForSpottedPLayer = 0;

                // Both checks must pass. A failed check has still reset the timer, so the enemy
                // waits a whole new interval before trying again.
                if (enemyMain.IsVisible() == true && enemyMain.RaycastingNearestPlayerIntoMaxDistance(8))
                {
                    enemyMain.FaceRight();

         
                    // Only the spider-fly killer type fires from here. Other types still get the
                    // checks and the facing update, but no bullets.
                    if (enemyMain.killedBy == KilledByManager.KilledBy.GBSpiderFly)
                    {
                        // The int overload excludes the upper bound, so the choice is 0, 1 or 2
                        // with equal odds, one for each case below.
                        int attackChoice = Random.Range(0, 3);

                        switch (attackChoice)
                        {
                            case 0:
                                // The angle is read once here, and a coroutine keeps that value
                                // for its whole burst. transform.position is read again at every
                                // shot, so later bullets leave from wherever the enemy has moved
                                // to.
                                AttackYellowCubeAngleSimetric(enemyMain.angle);
                                break;

                            case 1:
                                StartCoroutine(AttackYellowCubeAngleAssimetric(enemyMain.angle));
                                break;

                            case 2:
                                StartCoroutine(AttackYellowCubeAngleAssimetricSparssed(enemyMain.angle));
                                break;
                            
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Fires three identical seven-bullet fans at speed increase 2, with pauses of 0.1 to 0.3 s
    /// between them. Each fan spans 15 degrees either side of the aim in 5-degree steps: for an aim
    /// of 30 the bullets head at 45, 40, 35, 30, 25, 20 and 15.
    /// </summary>
    IEnumerator AttackRedCubeAngleSimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + 15, transform.position, 2);
        InstantiateBullet(angleToShoot + 10, transform.position, 2);
        InstantiateBullet(angleToShoot + 5, transform.position, 2);
        InstantiateBullet(angleToShoot, transform.position, 2);
        InstantiateBullet(angleToShoot - 5, transform.position, 2);
        InstantiateBullet(angleToShoot - 10, transform.position, 2);
        InstantiateBullet(angleToShoot - 15, transform.position, 2);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15, transform.position, 2);
        InstantiateBullet(angleToShoot + 10, transform.position, 2);
        InstantiateBullet(angleToShoot + 5, transform.position, 2);
        InstantiateBullet(angleToShoot, transform.position, 2);
        InstantiateBullet(angleToShoot - 5, transform.position, 2);
        InstantiateBullet(angleToShoot - 10, transform.position, 2);
        InstantiateBullet(angleToShoot - 15, transform.position, 2);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15, transform.position, 2);
        InstantiateBullet(angleToShoot + 10, transform.position, 2);
        InstantiateBullet(angleToShoot + 5, transform.position, 2);
        InstantiateBullet(angleToShoot, transform.position, 2);
        InstantiateBullet(angleToShoot - 5, transform.position, 2);
        InstantiateBullet(angleToShoot - 10, transform.position, 2);
        InstantiateBullet(angleToShoot - 15, transform.position, 2);
    }

    /// <summary>
    /// First runs the widening-wave pattern of AttackYellowCubeAngleAssimetricSparssed at speed
    /// increase 2. It then ends with three fixed seven-bullet fans at speed increase 0.
    /// </summary>
    IEnumerator AttackRedCubeAngleAssimetricFollowedByAngleSimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot, transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-2f, -5f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
      
        InstantiateBullet(angleToShoot + Random.Range(6f, 10f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot, transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-2f, -5f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-6f, -10f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
      
        InstantiateBullet(angleToShoot + Random.Range(11f, 15f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(6f, 10f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot, transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-2f, -5f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-6f, -10f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-11f, -15f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        // From here on the bullets use speed increase 0, unlike the waves above.
        InstantiateBullet(angleToShoot + 15, transform.position, 0);
        InstantiateBullet(angleToShoot + 10, transform.position, 0);
        InstantiateBullet(angleToShoot + 5, transform.position, 0);
        InstantiateBullet(angleToShoot, transform.position, 0);
        InstantiateBullet(angleToShoot - 5, transform.position, 0);
        InstantiateBullet(angleToShoot - 10, transform.position, 0);
        InstantiateBullet(angleToShoot - 15, transform.position, 0);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15, transform.position, 0);
        InstantiateBullet(angleToShoot + 10, transform.position, 0);
        InstantiateBullet(angleToShoot + 5, transform.position, 0);
        InstantiateBullet(angleToShoot, transform.position, 0);
        InstantiateBullet(angleToShoot - 5, transform.position, 0);
        InstantiateBullet(angleToShoot - 10, transform.position, 0);
        InstantiateBullet(angleToShoot - 15, transform.position, 0);

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        InstantiateBullet(angleToShoot + 15, transform.position, 0);
        InstantiateBullet(angleToShoot + 10, transform.position, 0);
        InstantiateBullet(angleToShoot + 5, transform.position, 0);
        InstantiateBullet(angleToShoot, transform.position, 0);
        InstantiateBullet(angleToShoot - 5, transform.position, 0);
        InstantiateBullet(angleToShoot - 10, transform.position, 0);
        InstantiateBullet(angleToShoot - 15, transform.position, 0);
    }

    /// <summary>
    /// All seven bullets of the fan spawn in the same frame with no delay, so this is called
    /// directly rather than started as a coroutine.
    /// </summary>
    public void AttackYellowCubeAngleSimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + 15, transform.position, 0);
        InstantiateBullet(angleToShoot + 10, transform.position, 0);
        InstantiateBullet(angleToShoot + 5, transform.position, 0);
        InstantiateBullet(angleToShoot, transform.position, 0);
        InstantiateBullet(angleToShoot - 5, transform.position, 0);
        InstantiateBullet(angleToShoot - 10, transform.position, 0);
        InstantiateBullet(angleToShoot - 15, transform.position, 0);
    }

    /// <summary>
    /// Sweeps the fan one bullet at a time from the positive side to the negative side. Each outer
    /// offset is jittered by about a degree and each gap is up to 0.1 s, so the seven shots finish
    /// within about 0.6 s.
    /// </summary>
    IEnumerator AttackYellowCubeAngleAssimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + Random.Range(14f, 15f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(9f, 10f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(4f, 5f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot, transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-4f, -5f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-9f, -10f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-14f, -15f), transform.position, 0);
    }

    /// <summary>
    /// Fires 15 bullets in three waves of 3, 5 and 7. Each wave is wider than the last, reaching
    /// about 5, 10 and 15 degrees from the aim. Gaps inside a wave are up to 0.1 s, and the pauses
    /// between waves are 0.1 to 0.2 s.
    /// </summary>
    IEnumerator AttackYellowCubeAngleAssimetricSparssed(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot, transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-2f, -5f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

        InstantiateBullet(angleToShoot + Random.Range(6f, 10f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot, transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-2f, -5f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-6f, -10f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));

        InstantiateBullet(angleToShoot + Random.Range(11f, 15f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(6f, 10f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot, transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-2f, -5f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-6f, -10f), transform.position, 0);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot + Random.Range(-11f, -15f), transform.position, 0);
    }

    /// <summary>
    /// Builds one enemy bullet at weaponHead, pointing angleToShoot degrees about the z axis.
    /// speedBulletVelocityIncrease is passed on to Bullet.SetVelocity: the yellow patterns use 0,
    /// and the first parts of the red ones use 2.
    /// </summary>
    public void InstantiateBullet(float angleToShoot, Vector3 weaponHead, float speedBulletVelocityIncrease)
    {
        // Bullets come from the TrashMan pool, so each field this method relies on is set
        // explicitly after spawning.
        GameObject bulletGameObject = TrashMan.spawn(TrashMan.instance.GBEnemySpiderFlyBullet, weaponHead, Quaternion.Euler(0, 0, angleToShoot));


        Bullet bullet = bulletGameObject.transform.gameObject.GetComponent<Bullet>();
        bullet.isEnemyShot = true;

        // Both listed killer types give the bullet the spider-fly type. Any other value leaves
        // bullet.killedBy as it was.
        switch (enemyMain.killedBy)
        {
            case KilledByManager.KilledBy.GBSpiderFly:
                bullet.killedBy = KilledByManager.KilledBy.GBSpiderFly;
                break;

            case KilledByManager.KilledBy.GBRedCube:
                bullet.killedBy = KilledByManager.KilledBy.GBSpiderFly;
                break;
        }

        // Position and rotation are assigned again after spawning, so the bullet's placement does
        // not depend on how spawn applied the values passed to it.
        bulletGameObject.transform.position =  weaponHead;
        bulletGameObject.transform.rotation = Quaternion.Euler (new Vector3(0, 0, angleToShoot));
        bullet.SetVelocity(angleToShoot, speedBulletVelocityIncrease);
        // The sound plays once per bullet, so a simultaneous fan triggers it seven times in one
        // frame.
        AudioManager.Instance.BulletEnemyGhostHumanWeapon();

    }

}
