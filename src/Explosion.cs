/*
 * Timed explosion hit area: enabling the object shakes the camera at once, turns its circle
 * collider on after 0.2 s and off at 0.34 s, leaving a 0.14 s window in which contacts can
 * register. Turning the collider on also plays the explosion sound and spawns particles through
 * TrashMan, plus a point light when the ExplosionLight setting is 1.
 */
using BetterTags;
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public CircleCollider2D circleCollider2D;

	/// <summary>
	/// When false, the explosion ignores the player.
	/// </summary>
	public bool hitPlayer = true;

	private void Start()
	{
	}

	private void OnEnable()
	{
		base.Invoke("EnableCircleCollider", 0.2f);
		base.Invoke("DisableCircleCollider", 0.34f);
		if (CameraFollow.Instance != null)
		{
			CameraFollow.Instance.ShakeCameraExplosion();
		}
	}

	private void EnableCircleCollider()
	{
		this.circleCollider2D.enabled = true;
		AudioManager.Instance.Explosion();
		if (SettingsManager.Instance.ExplosionLight == 1)
		{
			GameObject explosionPointLight = TrashMan.spawn(TrashMan.instance.GEExplosionPointLight, base.transform.position, Quaternion.identity);
			explosionPointLight.transform.position = base.transform.position;
		}
		GameObject explosionParticleSystem = TrashMan.spawn(TrashMan.instance.GEExplosionParticleSystem, base.transform.position, Quaternion.identity);
		explosionParticleSystem.transform.position = base.transform.position;
	}

	private void DisableCircleCollider()
	{
		this.circleCollider2D.enabled = false;
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		// Players tagged BetterTagPlayer take a fixed 7 damage, reported as HSExplosion.
		if (coll.gameObject.GetComponent<BetterTags.Tag>() != null && coll.gameObject.GetComponent<BetterTags.Tag>().HasTag("BetterTagPlayer") && this.hitPlayer)
		{
			PlayerController playerController = coll.GetComponent<PlayerController>();
			if (playerController != null)
			{
				playerController.DealDamage(7, KilledByManager.KilledBy.HSExplosion);
			}
		}
	}
}
