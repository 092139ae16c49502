using UnityEngine;

/// <summary>
/// Moves a shot along its own forward axis and removes it after lifeTime seconds.
/// </summary>
public class LaserMovement : MonoBehaviour {

	public int thisDamage = 1;
	public float speed;
	public float lifeTime = 3f;

	void Start () {
		Destroy(gameObject, lifeTime);
	}

	void Update () {
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
