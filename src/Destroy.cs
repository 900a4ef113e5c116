using UnityEngine;

public class Destroy : MonoBehaviour {

	private bool isVisible;
	private float elapsedTime;

	public float lifeTime = 0.5f;

	/// <summary>
	/// lifeTime is read at each enable and the method is found by its name string; each enable
	/// schedules one destruction.
	/// </summary>
	void OnEnable () {
        Invoke("DestroyMe", lifeTime);
	}

    private void DestroyMe()
	{
        Destroy(gameObject);
	}

	/// <summary>
	/// Drops the scheduled destruction, so the object stays until something else removes it.
	/// </summary>
	public void CancelInvokeDestroy() {
        CancelInvoke("DestroyMe");
	}
}
