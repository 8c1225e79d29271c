using UnityEngine;

// An enemy on foot.
public class Gangster : MonoBehaviour {
	public string AimTarget; // "Player" or "Vehicle"
	public bool Alerted;
	public string EnemyBehaviour; // "Normal", "Bat", "Pistol" or "Rifle"

	public void ChangeAimTarget (string target) {
		AimTarget = target;
	}
	public void getAlerted () {
		Alerted = true;
	}
	public void setBehaviour (string b) {
		EnemyBehaviour = b;
	}
}
