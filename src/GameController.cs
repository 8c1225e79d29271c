using UnityEngine;

public class GameController : MonoBehaviour {
	public static GameController Instance;
	// What the menus chose: mission and level are 1-based, the vehicle indexes UIManager.PlayerList.
	public int SelectedMission = 1;
	public int SelectedLevel = 1;
	public int SelectedVehicle;

	void Awake () {
		Instance = this;
	}
}
