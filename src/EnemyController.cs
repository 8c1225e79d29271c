using UnityEngine;

// An enemy car.
public class EnemyController : MonoBehaviour {
	public string EnemyBehaviour; // "EnemyWithCar", "EnemyWithGun", "EnemyWithMissile", "EnemyWithGrenade" or "EnemyWithMine"

	public void setBehaviour (string b) {
		EnemyBehaviour = b;
	}
}
