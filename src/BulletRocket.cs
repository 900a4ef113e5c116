/*
 * Drives a rocket that steers each physics step while playerGo is set and explodes after 5
 * seconds. It turns toward a rotation built from the offset between itself and playerGo, and its
 * turn rate speeds up over time. On explosion it plays a sound and spawns pooled effects, then
 * deactivates for reuse.
 */
using UnityEngine;

public class BulletRocket : MonoBehaviour {
    private float lastTurn;
    private Rigidbody2D rocketRigidbody2D;
    public GameObject playerGo;
    public float MissileSpeed = 20f;
    /// <summary>
    /// The turn rate is the Slerp factor per second, reset to 2.5 in OnEnable and grown in
    /// FixedUpdate until it reaches 40.
    /// </summary>
    private float turn = 2.5f;

    private void Awake() {
        rocketRigidbody2D = GetComponent<Rigidbody2D>();
    }

    // A pooled rocket is enabled again for each shot, so each gets its fuse and a fresh turn rate.
    private void OnEnable() {
        lastTurn = 0f;
        turn = 2.5f;
        Invoke("Explode", 5f);
    }

    private void FixedUpdate() {
        // With no playerGo the rocket neither steers nor gets its velocity set here.
        if (playerGo != null) {
            Quaternion newRotation = Quaternion.LookRotation(transform.position - playerGo.transform.position, Vector3.forward);
            // Zeroing x and y leaves only the z part of the quaternion, so the rocket turns only
            // in the 2D plane.
            newRotation.x = 0.0f;
            newRotation.y = 0.0f;

            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * turn);

            // Velocity is set again each step along the rocket's up axis, so speed stays at
            // MissileSpeed and only the heading changes.
            rocketRigidbody2D.velocity = transform.up * MissileSpeed;

            if (turn < 40) {
                // In FixedUpdate deltaTime is the fixed step. At 0.02 each step adds 0.02 to
                // lastTurn, so turn passes 40 after about 61 steps.
                lastTurn += Time.deltaTime * Time.deltaTime * 50;
                turn += lastTurn;
            }
        }
    }

    private void Explode() {
        // Stops the pending fuse so the rocket cannot explode a second time.
        CancelInvoke("Explode");

        AudioManager.Instance.Explosion();
        //Spawn explosion
        GameObject _explosion = TrashMan.spawn(TrashMan.instance.MSExplosion, transform.position, Quaternion.identity);
        _explosion.transform.position = transform.position;

        //Spawn explosion light
        if (SettingsManager.Instance.ExplosionLight == 1) {
            GameObject _explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, transform.position, Quaternion.identity);
            _explosionPointLight.transform.position = transform.position;
        }

        //Spawn Explosion Particle
        GameObject _explosionParticleSystem = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, transform.position, Quaternion.identity);
        _explosionParticleSystem.transform.position = transform.position;

        Destroy();
    }

    public void Destroy() {
        gameObject.SetActive(false);
    }
}
