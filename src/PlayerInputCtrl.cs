using UnityEngine;

public class PlayerInputCtrl : MonoBehaviour {
	public PlayerCtrl Fighter;
	public Camera FighterCamera;
	// What the player's input drives now: the player on foot or the running level's car.
	public GameObject Controlled;

	public void StartFighter (Transform spawnPoint) {
		Fighter.transform.position = spawnPoint.position;
		Fighter.transform.rotation = spawnPoint.rotation;
		Controlled = Fighter.gameObject;
	}
	public void StartVehicle () {
		Controlled = FindObjectOfType<UIManager> ().level.PlayerVehicle.Vehicle;
	}
	public Camera getFighterCamera () {
		return FighterCamera;
	}
}
