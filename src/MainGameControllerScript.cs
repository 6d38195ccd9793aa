using UnityEngine;
using System.IO;
/// <summary>
/// Persistent object keeping settings and music across level loads.
/// </summary>
public class MainGameControllerScript : MonoBehaviour
{
    public enum Difficulty
    {
        Easy, Normal, Hard
    }

    /// <summary>
    /// The first instance is kept; later copies destroy themselves in Awake.
    /// </summary>
    public static MainGameControllerScript Instance;
    // music things
    public AudioClip[] GameMusic;
    public float[] audioVolumen;        // what subjective volumen to play the music
    private static int musicCurrentlyPlaying; // keep track of music

    // settings
    public static GameSettingsScript gameSettings;//the objcet that will store all game settings

    public static string dataDirectory = "Data";//the data directory 

    // Use this for initialization
    void Awake()
    {
        // singelton pattern
        if (Instance != null)
        {
            // DestroyImmediate removes the copy before its Start can replay music.
            DestroyImmediate(gameObject);
            return;
        }
        Instance = this;
        // all future instances will just be destroyed
        DontDestroyOnLoad(gameObject);
        //setup to save in the executable directory
        if (!Directory.Exists(dataDirectory))
        {
            Directory.CreateDirectory(dataDirectory);
        }


        // Loaded here in Awake so other scripts can read gameSettings from their Start.
        gameSettings = GameSettingsScript.DeSerialize();

        
        
    }

    void Start()
    {
        Screen.SetResolution(1024, 768, false);
        SetupGameMusic();
    }

    void Update()
    {
        HandleGameMusic();
    }

	//called from the unity message system 
	void OnDestroy()
	{
		//save the settings		
		GameSettingsScript.Serialize(gameSettings);	
	}


    // music things
    private void SetupGameMusic()
    {
        int currentLevel = Application.loadedLevel;
        musicCurrentlyPlaying = currentLevel;
        // GameMusic and audioVolumen are indexed by level number, so both need an entry per level.
        audio.volume = audioVolumen[currentLevel] * gameSettings.musicVolumen;
        audio.clip = GameMusic[currentLevel];
        audio.Play();
    }

    // have to add the extra check for the loaded level to work correctly
    private void HandleGameMusic()
    {
        int level = Application.loadedLevel;

        //if no changes then player as is
        if (GameMusic[level] == GameMusic[musicCurrentlyPlaying])
        {
            // if same audio clip but different level numbers then update volumen
            if (level != musicCurrentlyPlaying)
            {
                audio.volume = audioVolumen[level] * gameSettings.musicVolumen;
                musicCurrentlyPlaying = level;
            }
            return;
        }

        // if got here then new audio clip must be played
        musicCurrentlyPlaying = level;
        audio.Stop();
        audio.volume = audioVolumen[level] * gameSettings.musicVolumen;
        audio.clip = GameMusic[level];
        audio.Play();
    }

    // sets the master music volument
    public void adjustMusicVolumen()
    {
        // Called after the music slider moves so the new setting takes effect.
        audio.volume = audioVolumen[musicCurrentlyPlaying] * gameSettings.musicVolumen;
    }


    // ***************    utility functions     ************** //

    // creates a rectangle in given percentages, for the whole screen
    public static Rect PercentRectCenteret(float yPos, float width, float height)// all in percentages 1 == 1%
    {
        // got the decimal value of the percentages of width and height
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        // Values are percentages; yPos 10 on a 768 high screen gives y 76.8.
        float y = screenHeight / 100.0f * yPos;  // where to start vertical

        float w = screenWidth / 100.0f * width;// how wide
        float h = screenHeight / 100.0f * height;// how high

        // Centred horizontally: width 50 on 1024 gives x 256.
        float x = screenWidth/2 - w/2;

        return new Rect(x, y, w, h);
    }

    // creates a rectangle in given percentages, for the whole screen
    public static Rect PercentRect(float xPos, float yPos, float width, float height)// all in percentages 1 == 1%
    {
        // got the decimal value of the percentages of width and height
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        float x = screenWidth / 100.0f * xPos;  // where to start horizontal
        float y = screenHeight / 100.0f * yPos;  // where to start vertical

        float w = screenWidth / 100.0f * width;// how wide
        float h = screenHeight / 100.0f * height;// how high

        return new Rect(x, y, w, h);
    }
}
