using UnityEngine;

// The health bar over a character.
public class EnemyLocator : MonoBehaviour {
	public float BarValue = 1; // fill, 0 to 1
	public Camera MainCamera;

	public void updateBarValue (float t) {
		BarValue = t;
	}
	public void DestroyHealthBar () {
		Destroy (this);
	}
	public void changeMainCamera (Camera c) {
		MainCamera = c;
	}
}
