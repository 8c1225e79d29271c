/*
 * Holds the UI objects that level code toggles. openTutorialStep (n) shows only tutorial step n,
 * and hides every step when n is out of range.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
	public GameObject[] PlayerList;
	public GameObject CarPicker;
	public GameObject GameOverPanel;
	public GameObject[] TutorialSteps;
	public int TotalTargetKill;
	public LevelProperties level;

	public void setLevel (LevelProperties l) {
		level = l;
	}
	public void setCarPicker (bool b) {
		CarPicker.SetActive (b);
	}
	public void GameOver () {
		GameOverPanel.SetActive (true);
	}
	public void openTutorialStep (int n) {
		for (int i = 0; i < TutorialSteps.Length; i++) {
			TutorialSteps [i].SetActive (i == n);
		}
	}
}
