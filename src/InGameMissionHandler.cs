/*
 * Chooses which mission and level objects are live when the scene starts. Awake turns the 1-based
 * mission and level chosen in GameController into 0-based indices, unless Test is set, in which
 * case the inspector values are kept. Start then either opens the tutorial or activates the chosen
 * entries.
 */
using UnityEngine;
using System;


[Serializable]
public class Mission
{
	public string Name;
	public GameObject MissionGame;
	public GameObject ActiveObjects;
	public GameObject DeactiveObjects;
	public Level[] Levels;
}
[Serializable]
public class Level
{
	public string Name;
	public GameObject LevelGame;
	public GameObject ActiveObjects;
	public GameObject DeactiveObjects;
}

public class MissionHandler : MonoBehaviour {
	public bool Test;
	[Header ("	Game Progression")]
	public int MissionNo;
	[Header ("	Game Progression")]
	public int LevelNo;
	public Mission[] Missions;

	public bool Tutorial;
	public GameObject TutorialLevel;

	public Transform[] playerPositions;
	// Use this for initialization
	void Awake () {
		if (GameController.Instance && !Test) {
			MissionNo = GameController.Instance.SelectedMission-1;
			LevelNo = GameController.Instance.SelectedLevel-1;
		}
	}

	void Start () {
		// Tutorial takes priority, so MissionNo and LevelNo are ignored and no mission objects are
		// switched.
		if (Tutorial) ActiveTutorial (); else ActivatMission (MissionNo, LevelNo);
	}

	void ActiveTutorial()
	{
		UIManager manager = FindObjectOfType<UIManager> ();
		manager.openTutorialStep (0);
		TutorialLevel.GetComponent<LevelProperties> ().setTutorial(true);
		TutorialLevel.SetActive (true);
	}

	void ActivatMission(int msn, int lvl)
	{
		print ("Mission NO : " + MissionNo + " Level NO: " + LevelNo);
		// Only the matching level of the chosen mission is switched on, and its other levels are
		// left as they are. Every other mission has its game, active and deactive objects turned
		// off; for example, msn 1 switches off Missions[0] and Missions[2].
		for (int i = 0; i < Missions.Length; i++) {
			if (i == msn) {
				for (int j = 0; j <= Missions[i].Levels.Length-1; j++) {

					if (j == lvl)
					{
						Missions [i].MissionGame.SetActive (true);
						Missions [i].Levels [j].LevelGame.SetActive (true);
						Missions [i].Levels [j].ActiveObjects.SetActive (true);
						Missions [i].Levels [j].DeactiveObjects.SetActive (false);

					} else {
							
					}
				}	
			} else {
				Missions [i].MissionGame.SetActive (false);
				Missions [i].ActiveObjects.SetActive (false);
				Missions [i].DeactiveObjects.SetActive (false);
			}
		}
	}


	void Update () {
	}
}
