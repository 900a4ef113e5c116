/*
 * Plays the game's sound effects, music and ambient sound through three AudioSources on one object
 * that survives scene loads and is reached through the static Instance. Each named effect method
 * passes its own clip or clip array and a base volume to PlaySingle or RandomizeSfx, and both play
 * on soundSource as one-shots so effects can overlap. Music and ambient methods instead replace
 * the clip on their own source. Every final volume is the base volume times a per-channel setting
 * read from SettingsManager.Instance at call time, times 0.01, so SettingsManager must exist
 * before any sound is played.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    public AudioSource soundSource;
    [SerializeField]
    public AudioSource musicSource;
    [SerializeField]
    public AudioSource ambientSource;
	/// <summary>
	/// Each array holds variants of one effect and RandomizeSfx picks one at random, so every array
	/// that is played must hold at least one clip or the call throws.
	/// </summary>
	public AudioClip[] bulletRevolver;
    public AudioClip[] bulletBazooka;
    public AudioClip[] bulletBazookaExplosion;
    public AudioClip[] bulletBazookaMoving;
    public AudioClip[] bulletMachinegun;
    public AudioClip[] bulletMachinegunTwo;
    public AudioClip[] bulletBouncingBall;
    public AudioClip[] bulletGranadeLauncher;
    public AudioClip[] bulletArrowBow;
    public AudioClip[] bulletEnemyBoss01Rocket;
    public AudioClip[] bulletEnemyBossAlienWeapon;
    public AudioClip[] bulletEnemyGhostHumanWeapon;
    public AudioClip[] bulletHSLaserOne;
    public AudioClip pickupRevolver;
    public AudioClip  pickupAxe;
    public AudioClip[] axeHitted;
    public AudioClip[] axeSwosh;
    public AudioClip pickupMachineGun;
    public AudioClip pickupBazooka;
    public AudioClip pickupBouncingBall;
    public AudioClip btnClick;
    public AudioClip btnHover;
    public AudioClip playerDead;
    public AudioClip cutScene;
    public AudioClip[] playerHitted;
    public AudioClip[] bulletRicochet;
    public AudioClip[] explosion;
    public AudioClip[] jumpOne;
    public AudioClip[] jumpTwo;
    public AudioClip levelCompleted;
    public AudioClip pickupFirstAid;
    public AudioClip pickupAmmo;
    public AudioClip pickupItem;
    public AudioClip[] enemyGhostForestDead;
    public AudioClip[] enemyShovelEyeDead;
    public AudioClip[] enemyMushRoomDead;
    public AudioClip[] enemyMachineOfDeathDead;
    public AudioClip[] metal;
    public AudioClip[] enemyLaugh;
    public AudioClip[] effectSpawn;
    public AudioClip[] effectSpawnBoom;
    public AudioClip[] dingDing;
    public AudioClip[] gameOver;
    /// <summary>
    /// Bounds for the random pitch in RandomizeSfx; the float overload of Random.Range includes
    /// both ends, so by default the pitch lands between 0.85 and 1.15.
    /// </summary>
    public float lowPitchRange = 0.85f;
    public float highPitchRange = 1.15f;
    /// <summary>
    /// Set by the first AudioManager to wake; later copies, such as one placed in another scene,
    /// destroy their own object so callers keep reaching the first.
    /// </summary>
    public static AudioManager Instance = null;
    void Awake() {
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Each wrapper below only fixes a clip source and a base volume between 0.08 and 1, so one
    /// effect can be rebalanced here without touching the settings scale.
    /// </summary>
    public void BulletRevolver() {
        RandomizeSfx(bulletRevolver, 0.15f);
    }
    public void BulletHSLaserOne() {
        RandomizeSfx(bulletHSLaserOne, 0.15f);
    }
    public void BulletArrowBow() {
        RandomizeSfx(bulletArrowBow, 0.4f);
    }
    public void BulletBazooka() {
        RandomizeSfx(bulletBazooka, 0.15f);
    }
    public void BulletBazookaExplosion() {
        RandomizeSfx(bulletBazookaExplosion, 0.15f);
    }
    public void BulletBazookaMoving() {
        RandomizeSfx(bulletBazookaMoving, 0.15f);
    }
    public void BulletMachineGun() {
        RandomizeSfx(bulletMachinegun, 0.2f);
    }
    public void BulletMachineGunTwo() {
        RandomizeSfx(bulletMachinegunTwo, 0.2f);
    }
    public void BulletBouncingBall() {
        RandomizeSfx(bulletBouncingBall, 0.2f);
    }
    public void BulletGranadeLauncher() {
        RandomizeSfx(bulletGranadeLauncher, 0.25f);
    }
    public void BulletEnemyBoss01Rocket() {
        RandomizeSfx(bulletEnemyBoss01Rocket, 0.2f);
    }
    public void BulletEnemyBossAlienWeapon() {
        RandomizeSfx(bulletEnemyBossAlienWeapon, 0.1f);
    }
    public void BulletEnemyGhostHumanWeapon() {
        RandomizeSfx(bulletEnemyGhostHumanWeapon, 0.1f);
    }
    public void PickupRevolver() {
        PlaySingle(pickupRevolver, 0.25f);
    }
    public void PickupAxe() {
        PlaySingle(pickupAxe, 0.25f);
    }
     public void AxeHitted() {
        RandomizeSfx(axeHitted, 0.1f);
    }
     public void AxeSwosh() {
        RandomizeSfx(axeSwosh, 1f);
    }
    public void PickupMachineGun() {
        PlaySingle(pickupMachineGun, 0.25f);
    }
    public void PickupBazooka() {
        PlaySingle(pickupBazooka, 0.25f);
    }
    public void PickupBouncingBall() {
        PlaySingle(pickupBouncingBall, 0.25f);
    }
    public void BtnClick() {
        PlaySingle(btnClick, 0.1f);
    }
    public void BtnHover() {
        PlaySingle(btnHover, 0.1f);
    }
    public void PlayerDead() {
        PlaySingle(playerDead, 0.25f);
    }
    public void PickupFirstAid() {
        PlaySingle(pickupFirstAid, 0.15f);
    }
    public void PickupAmmo() {
        PlaySingle(pickupAmmo, 0.15f);
    }
    public void PickupItem() {
        PlaySingle(pickupItem, 0.15f);
    }
    public void CutScene() {
        PlaySingle(cutScene, 1f);
    }
    public void PlayerHitted() {
        RandomizeSfx(playerHitted, 0.25f);
    }
    public void BulletRicochet() {
        RandomizeSfx(bulletRicochet, 0.08f);
    }
    public void EnemyLaugh() {
        RandomizeSfx(enemyLaugh, 0.1f);
    }
    public void Explosion() {
        RandomizeSfx(explosion, 0.08f);
    }
    public void EnemyGhostForestDead() {
        RandomizeSfx(enemyGhostForestDead, 0.2f);
    }
    public void EnemyShovelEyeDead() {
        RandomizeSfx(enemyShovelEyeDead, 0.2f);
    }
    public void EnemyMushRoomDead() {
        RandomizeSfx(enemyMushRoomDead, 0.2f);
    }
    public void EnemyMachineOfDeathDead() {
        RandomizeSfx(enemyMachineOfDeathDead, 0.2f);
    }
    public void Metal() {
        RandomizeSfx(metal, 0.15f);
    }
    public void JumpOne() {
        RandomizeSfx(jumpOne, 0.7f);
    }
    public void JumpTwo() {
        RandomizeSfx(jumpTwo, 0.7f);
    }
    public void LevelCompleted() {
        PlaySingle(levelCompleted, 0.15f);
    }
    public void EffectSpawn() {
        RandomizeSfx(effectSpawn, 0.8f);
    }
    public void EffectSpawnBoom() {
        RandomizeSfx(effectSpawnBoom, 1f);
    }
    public void DingDing() {
        RandomizeSfx(dingDing, 0.3f);
    }
     public void GameOver() {
        RandomizeSfx(gameOver, 0.3f);
    }
    /// <summary>
    /// Plays one fixed clip at the source's current pitch, which is whatever RandomizeSfx last set.
    /// With a SoundSourceVolume of 80, PickupAmmo's 0.15 plays at 0.15 × 80 × 0.01 = 0.12.
    /// </summary>
    public void PlaySingle(AudioClip clip, float volume) {
        soundSource.PlayOneShot(clip, volume * SettingsManager.Instance.SoundSourceVolume * 0.01f);
    }
    public void RandomizeSfx(AudioClip[] clips, float volume) {
        // The integer overload excludes the upper bound, so for three clips the index is 0, 1 or
        // 2; an empty array gives 0 and the lookup below throws.
        int randomIndex = Random.Range(0, clips.Length);

        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        // The pitch is set on the shared source itself rather than per shot, and it stays there
        // after this call returns.
        soundSource.pitch = randomPitch;

        soundSource.PlayOneShot(clips[randomIndex], volume * SettingsManager.Instance.SoundSourceVolume * 0.01f);
    }

    
    //music
    public void PlaySingleMusic(AudioClip clip, float volume) {
        // Stopping first and then swapping the clip restarts the music from the beginning, even
        // when the same clip is passed again.
        musicSource.Stop();
        musicSource.loop = false;
        musicSource.clip = clip;
        // Volume is fixed on the source when the track starts, so a later change to
        // MusicSourceVolume only takes effect on the next call here or in PlayLoopMusic.
        musicSource.volume = volume * SettingsManager.Instance.MusicSourceVolume * 0.01f;
        musicSource.Play();
    }
    /// <summary>
    /// Same steps as PlaySingleMusic but with loop set, so the clip repeats until another music
    /// call stops it.
    /// </summary>
    public void PlayLoopMusic(AudioClip clip, float volume) {
        musicSource.Stop();
        musicSource.loop = true;
        musicSource.clip = clip;
        musicSource.volume = volume * SettingsManager.Instance.MusicSourceVolume * 0.01f;
        musicSource.Play();
    }

    //ambient
    public void PlaySingleAmbientMusic(AudioClip clip, float volume) {
        // Ambient sound has its own source, so it plays alongside the music and is scaled by
        // AmbientSourceVolume instead.
        ambientSource.Stop();
        ambientSource.loop = false;
        ambientSource.clip = clip;
        ambientSource.volume = volume * SettingsManager.Instance.AmbientSourceVolume * 0.01f;
        ambientSource.Play();
    }
    /// <summary>
    /// Looping counterpart of PlaySingleAmbientMusic.
    /// </summary>
    public void PlayLoopAnbientMusic(AudioClip clip, float volume) {
        ambientSource.Stop();
        ambientSource.loop = true;
        ambientSource.clip = clip;
        ambientSource.volume = volume * SettingsManager.Instance.AmbientSourceVolume * 0.01f;
        ambientSource.Play();
    }
}
