/*
 * Stretches the assigned texture over the whole screen on every GUI pass.
 */
using UnityEngine;

public class WathermarkScript : MonoBehaviour {
	public Texture TheWathermark;
	void OnGUI() {
		GUI.DrawTexture (new Rect(0, 0, Screen.width, Screen.height), TheWathermark, ScaleMode.StretchToFill);
	}

}
