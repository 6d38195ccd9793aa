/*
 * Draws the settings panel on each OnGUI pass. The sliders and difficulty toolbar write straight
 * into the shared MainGameControllerScript.gameSettings, which the main controller saves when it
 * is destroyed. While the left button is held over the volume sliders, it reapplies the music
 * volume and plays the effect clip at most every 0.5 seconds, so the player hears the new levels.
 */
using UnityEngine;

public class SettingsGUIScript : MonoBehaviour {

    private float lastUpdate;
    private float updateDelay = 0.5f;

    public AudioClip effectClip;// for the effects

    public GUISkin guiSkin;
    public bool fullScreen;
    private bool prevFullVal;

	// Use this for initialization
	void Start () {
        // Starts the toggle from the current screen mode, so opening the panel doesn't switch
        // modes.
        fullScreen = Screen.fullScreen;
        prevFullVal = fullScreen;
	}

    void OnGUI()
    {
        GUI.skin = guiSkin;
        GUI.Box(new Rect(280, 260, 465, 200), string.Empty);

        GUI.Label(new Rect(295, 270, 180, 120), "Settings:");

        GUI.Label(new Rect(295, 320, 180, 120), "Music volumen");
        MainGameControllerScript.gameSettings.musicVolumen = GUI.HorizontalSlider(new Rect(475, 330, 250, 20), MainGameControllerScript.gameSettings.musicVolumen, 0, 1);

        GUI.Label(new Rect(295, 350, 180, 120), "Effect volumen");
        MainGameControllerScript.gameSettings.effectVolumen = GUI.HorizontalSlider(new Rect(475, 360, 250, 20), MainGameControllerScript.gameSettings.effectVolumen, 0, 1);

        fullScreen = GUI.Toggle(new Rect(475, 380, 20, 20), fullScreen, "Full Screen");
        if (fullScreen && fullScreen != prevFullVal)
        {
            Screen.fullScreen = fullScreen;
            prevFullVal = fullScreen;
        }
        else
        {
            Screen.fullScreen = fullScreen;
            prevFullVal = fullScreen;
        }

        GUI.Label(new Rect(295, 410, 180, 120), "Difficulty");
        int currDifficultyVal = (int)MainGameControllerScript.gameSettings.selectedDifficulty;
        // The toolbar index matches the Difficulty enum because its buttons are the enum names in
        // declaration order: 0 Easy, 1 Normal, 2 Hard.
        currDifficultyVal = GUI.Toolbar(new Rect(475, 415, 250, 30), currDifficultyVal, System.Enum.GetNames(typeof(MainGameControllerScript.Difficulty)));
        MainGameControllerScript.gameSettings.selectedDifficulty = (MainGameControllerScript.Difficulty)currDifficultyVal;
        

        // detect mouse and play sound
        Rect mouseCheckPos = new Rect(470, 325, 255, 55);
        Vector2 mousePos = Input.mousePosition;        
        // Input.mousePosition starts at the bottom-left while GUI rects start at the top-left, so
        // y is flipped before the Contains check.
        mousePos.y = Screen.height - mousePos.y;
        if (Input.GetMouseButton(0) && (mouseCheckPos.Contains(mousePos))
            && (Time.time > lastUpdate + updateDelay))
        {
            // The 0.5 s throttle keeps the clip from replaying on every GUI event while dragging.
            lastUpdate = Time.time;
            MainGameControllerScript.Instance.adjustMusicVolumen();
            AudioSource.PlayClipAtPoint(effectClip, Vector3.zero, MainGameControllerScript.gameSettings.effectVolumen);
        }
    }
}
