using UnityEngine;

/// <summary>
/// A laser type: the effects Player shows on each cannon while charging, and the shots it fires.
/// </summary>
public class Laser : MonoBehaviour {

	public GameObject laserChargingEffect;
	public GameObject laserChargedEffect;
	public GameObject smallLaser;
	public GameObject chargedLaser;

	public void ShootSmallLaser(GameObject[] cannons, float speed) {
		Shoot(smallLaser, cannons, speed);
	}

	public void ShootChargedLaser(GameObject[] cannons, float speed) {
		Shoot(chargedLaser, cannons, speed);
	}

	// One shot at each cannon's position and rotation.
	void Shoot(GameObject shot, GameObject[] cannons, float speed) {
		for (int i = 0; i < cannons.Length; i++) {
			GameObject newShot = Instantiate(shot, cannons[i].transform.position, cannons[i].transform.rotation);
			newShot.GetComponent<LaserMovement>().speed = speed;
		}
	}
}
