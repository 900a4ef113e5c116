/*
 * Runs a grenade that explodes 3 seconds after it is enabled, or sooner if another script calls
 * Explode. The explosion plays a sound, spawns pooled effects at the grenade's position and shakes
 * the camera. It then spawns a blast whose Bullet is marked as the player's shot and gets this
 * grenade's playerController, and finally deactivates the grenade.
 */
using UnityEngine;

public class BulletGranadeLauncher : MonoBehaviour {

    public PlayerController playerController;


    void OnEnable() {
        // The fuse restarts each time a pooled grenade is enabled again.
        Invoke("Explode", 3f);        
    }

    public void Explode() {
        // Stops the pending fuse so an early call does not lead to a second explosion later.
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

        //Camera Shake
        CameraFollow.Instance.ShakeCameraExplosion();

        //Spawn the blast
        GameObject _blast = TrashMan.spawn(TrashMan.instance.MSBulletGranadeLauncherExplosion, transform.position, Quaternion.identity);
        _blast.transform.position = transform.position;
        // The blast takes this grenade's owner, so its hits count as the player's.
        Bullet blastBullet = _blast.GetComponent<Bullet>();
        blastBullet.isEnemyShot = false;
        blastBullet.playerController = playerController;

        Destroy();
    }

    public void Destroy() {
        // Deactivating instead of destroying lets the pool enable the grenade again, which
        // restarts its fuse.
        gameObject.SetActive(false);
    }

}
