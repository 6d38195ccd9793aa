/*
 * Shows the saved stats for one difficulty inside a boxed label. It loads the selected
 * difficulty's stats at start, then reloads the text from disk only when the toolbar choice
 * changes.
 */
using UnityEngine;

public class StatsGUIScript : MonoBehaviour {
	public GUISkin guiSkin;
	private string statsText = "";

	private int selectedDiff;

	// Use this for initialization
	void Start () {
		selectedDiff = (int) MainGameControllerScript.gameSettings.selectedDifficulty;
		statsText = StatsScript.DeSerialize((MainGameControllerScript.Difficulty)selectedDiff).ToString((MainGameControllerScript.Difficulty)selectedDiff);
	}

	void OnGUI() {
		GUI.skin = guiSkin;
		GUI.Box (new Rect (300, 120, 410, 460), "");
		GUI.Label(new Rect(315,125,380,600), statsText);

		// The toolbar index is cast straight to Difficulty, so this relies on the enum's values
		// running 0, 1, 2… in the same order as its names.
		int tmpselectedDiff = GUI.Toolbar(new Rect(315,530,380,30), selectedDiff, System.Enum.GetNames(typeof(MainGameControllerScript.Difficulty)));
		if (selectedDiff != tmpselectedDiff) {
			selectedDiff = tmpselectedDiff;
			statsText = StatsScript.DeSerialize((MainGameControllerScript.Difficulty)selectedDiff).ToString((MainGameControllerScript.Difficulty)selectedDiff);
		}

	}
}
