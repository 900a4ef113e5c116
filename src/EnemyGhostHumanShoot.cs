/*
 * Drives a ghost enemy's ranged attacks, decided only on the master client. A timer grows each
 * frame. Once it passes a freshly rolled threshold, the enemy turns and fires one randomly chosen
 * pattern, provided IsVisible and RaycastingNearestPlayer both hold. The enemy's killedBy kind
 * picks the pattern set: the normal kind chooses among three fans at speed increase 0, the special
 * kind between two volleys that mostly use increase 2. Every shot goes through InstantiateBullet,
 * which takes a bullet from the pool, orients its sprite and velocity, and tags it with the
 * enemy's kind.
 */
using UnityEngine;
using System.Collections;

public class EnemyGhostHumanShoot : MonoBehaviour {

    /// <summary>
    /// Seconds since the last attack check. It is reset to zero whenever the threshold is reached,
    /// even if no attack follows.
    /// </summary>
    private float lookForSpottedPLayer;
    /// <summary>
    /// Bounds in seconds for the threshold that Update rolls each frame.
    /// </summary>
    public float lookForSpottedPLayerResetMin = 1.0f;
    public float lookForSpottedPLayerResetMax = 3.0f;
    private EnemyMain enemyMain;
    private EnemyMovement enemyMovement;
    // Use this for initialization
    void Start () {
        // Every client caches these, so a client that becomes master later can attack too.
        enemyMain = GetComponent<EnemyMain>();
        enemyMovement = GetComponent<EnemyMovement>();
	}

    // Update is called once per frame
    void Update () {
        // Only the master client runs the attack logic, so patterns are not chosen separately on
        // each client.
        if (PhotonNetwork.isMasterClient)
        {
            lookForSpottedPLayer += Time.deltaTime;
            // The threshold is re-rolled every frame rather than once per cycle. With the defaults
            // the check fires between 1 and 3 seconds but leans early: at 1.5 seconds elapsed, it
            // fires on the first frame that rolls 1.5 or less.
            if (lookForSpottedPLayer >= Random.Range(lookForSpottedPLayerResetMin, lookForSpottedPLayerResetMax))
            {
                lookForSpottedPLayer = 0;

                // The && skips the raycast whenever the enemy is not visible.
                if (enemyMain.IsVisible() && enemyMain.RaycastingNearestPlayer())
                {
                    // Facing is updated before firing. The angle handed to each pattern is read
                    // once here, and a coroutine keeps it for its whole volley even if the player
                    // moves.
                    enemyMain.FaceRight();
                    switch (enemyMain.killedBy)
                    {
                        case KilledByManager.KilledBy.MSGhostHuman:
                            // The int overload excludes its upper bound, so 0 to 3 picks one of
                            // three patterns with equal odds. Below, 0 to 2 picks one of two.
                            int attackChoice = Random.Range(0, 3);
                            switch (attackChoice)
                            {
                                case 0:
                                    AttackYellowCubeAngleSimetric(enemyMain.angle);
                                    break;
                                case 1:
                                    StartCoroutine(AttackYellowCubeAngleAssimetric(enemyMain.angle));
                                    break;
                                case 2:
                                    StartCoroutine(AttackYellowCubeAngleAssimetricSparssed(enemyMain.angle));
                                    break;
                            }
                            break;
                        case KilledByManager.KilledBy.MSGhostHumanSpecial:
                            attackChoice = Random.Range(0, 2);
                            switch (attackChoice)
                            {
                                case 0:
                                    StartCoroutine(AttackRedCubeAngleSimetric(enemyMain.angle));
                                    break;
                                case 1:
                                    StartCoroutine(AttackRedCubeAngleAssimetricFollowedByAngleSimetric(enemyMain.angle));
                                    break;
                            }
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires three identical seven-shot fans at speed increase 2, separated by random pauses of 0.1
    /// to 0.3 seconds. transform.position is read at each shot, so later waves start wherever the
    /// enemy has moved.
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
    /// Fires three widening single-shot sweeps at speed increase 2, then the same three fans as the
    /// symmetric red attack but at increase 0. The sweeps hold 3, 5 and 7 shots. Their offsets are
    /// jittered within bands of 2 to 5, 6 to 10 and 11 to 15 degrees on each side, with up to 0.1
    /// seconds between shots and 0.1 to 0.2 seconds between sweeps.
    /// </summary>
    IEnumerator AttackRedCubeAngleAssimetricFollowedByAngleSimetric(float angleToShoot)
    {
        InstantiateBullet(angleToShoot + Random.Range(2f, 5f), transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        InstantiateBullet(angleToShoot, transform.position, 2);
        yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        // The float Random.Range swaps its bounds when the first is larger, so this yields -2 to
        // -5, mirroring the positive band.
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

        //Yellow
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
    /// Fires all seven shots in one frame, from +15 to -15 degrees in 5-degree steps. For an angle
    /// of 30 they go at 45, 40, 35, 30, 25, 20 and 15. It is not a coroutine, so Update calls it
    /// directly.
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
    /// Uses the same seven directions as the symmetric fan, but each side offset is jittered by up
    /// to 1 degree inward. Shots fire one at a time, up to 0.1 seconds apart, so the fan sweeps
    /// from +15 down to -15.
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
    /// This is the yellow, increase-0 version of the three widening sweeps that open the mixed red
    /// attack: 3, then 5, then 7 shots, with 0.1 to 0.2 second gaps between sweeps.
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
    /// Spawns one pooled enemy bullet at weaponHead, heading along angleToShoot in degrees.
    /// speedBulletVelocityIncrease is handed unchanged to Bullet.SetVelocity.
    /// </summary>
    public void InstantiateBullet(float angleToShoot, Vector3 weaponHead, float speedBulletVelocityIncrease)
    {
        int spriteRotationY = 0;
        // Shots strictly between 90 and 270 degrees point left, so the sprite turns 180 degrees
        // around Y: 135 gives 180, while 45 gives 0.
        if (angleToShoot > 90 && angleToShoot < 270)
        {
            spriteRotationY = 180;
        }

        GameObject bulletGameObject = TrashMan.spawn(TrashMan.instance.MSEnemyGhostHumanBullet, weaponHead, Quaternion.Euler(0, 0, angleToShoot));
        bulletGameObject.transform.position = weaponHead;
        bulletGameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angleToShoot));
        // Only the child sprite is flipped; the root keeps the z rotation that aims the shot.
        bulletGameObject.GetComponentInChildren<SpriteRenderer>().gameObject.transform.eulerAngles = new Vector2(0, spriteRotationY);
        Bullet bullet = bulletGameObject.transform.gameObject.GetComponent<Bullet>();

        bullet.isEnemyShot = true;

        // Only the two ghost kinds are copied. Any other killedBy leaves the bullet's value
        // untouched.
        switch (enemyMain.killedBy)
        {
            case KilledByManager.KilledBy.MSGhostHuman:
                bullet.killedBy = KilledByManager.KilledBy.MSGhostHuman;
                break;
            case KilledByManager.KilledBy.MSGhostHumanSpecial:
                bullet.killedBy = KilledByManager.KilledBy.MSGhostHumanSpecial;
                break;
        }

        bullet.SetVelocity(angleToShoot, speedBulletVelocityIncrease);
        // The sound plays per bullet, so a seven-shot fan triggers it seven times in one frame.
        AudioManager.Instance.BulletEnemyGhostHumanWeapon();
    }
}
