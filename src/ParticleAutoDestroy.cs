using UnityEngine;

/// <summary>
/// An explosion or absorb effect: drifts toward the camera with the world and removes itself
/// after lifeTime seconds.
/// </summary>
public class ParticleAutoDestroy : MonoBehaviour {

	public float lifeTime = 2f;
	private float additionalSpeed;
	private GameController GameController;

	void Start () {
		GameController = FindObjectOfType<GameController> ();
		Destroy(gameObject, lifeTime);
	}

	/// <summary>
	/// The speed its enemy had on top of the world speed.
	/// </summary>
	public void SetSpeed(float speed) {
		additionalSpeed = speed;
	}

	void FixedUpdate () {
		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - (GameController.worldSpeed + additionalSpeed) * Time.deltaTime);
	}
}
