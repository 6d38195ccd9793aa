/*
 * Draws the instructions screen with immediate-mode GUI on each OnGUI pass: a box, a heading, the
 * rules text, one icon-and-caption row per texture, and the mouse controls. Horizontal positions
 * follow xOffset, while vertical positions are fixed pixels.
 */
using UnityEngine;

public class InstructionGUIScript : MonoBehaviour {

    public GUISkin guiSkin;
    public Texture[] textures;
    public string[] objectInfo;

    public Texture textureMouse;
    public string mouseInfo;
    public float xOffset = 25;
    public float yOffset = 25;
    // Use this for initialization
    void Start()
    {
        // Overrides the inspector value, placing the text 272 pixels left of the screen centre.
        xOffset = (Screen.width / 2f) - 272;
    }

    void OnGUI()
    {
        GUI.skin = guiSkin;
        //creat the basic box
        GUI.Box(new Rect(210, 105, 610, 495), string.Empty);

        //draw the heading line        
        GUI.Label(new Rect(xOffset + 20 - 34, 110, 480 + 65, 30), "Game Instructions:\r\n");
        // instructions text        
        GUI.Label(new Rect(xOffset + 35 - 34, 110 + 25, 480+75+20, 500), "The objective of the game is to survive as long as possible. A cell can divide when it's energy is higher than 2.0 by right clicking. The energy will be divided equally between the new and old cell. All cells have a lifespan of 10 seconds, so remember to divide before the cell dies and don't waste food by eating it with a dying cell, but use it instead to kill viruses.");

        float ySpace = 40;
        float startX = xOffset + 40 - 34;
        float startY = 200 + 110;
        // objectInfo is read at the same index as textures, so it needs at least as many entries.
        // Rows are 40 pixels apart from y 310, e.g. the third row sits at 390.
        for (int i = 0; i < textures.Length; i++)
        {
            GUI.DrawTexture(new Rect(startX, startY + ySpace * i, 32, 32), textures[i], ScaleMode.ScaleToFit);
            GUI.Label(new Rect(xOffset + 95 - 34, startY + ySpace * i, 400, 32), objectInfo[i]);
        }
        // mouse info
        GUI.Label(new Rect(xOffset + 20 - 34, 510, 480+65, 30), "Mouse control:");
        GUI.Label(new Rect(xOffset + 35 - 34, 510 + 30, 480 + 75 + 20, 80), "Left click to select cell and hold to move it around.\r\nRight click to split cell when energy is above 2.0\r\n");
    }
}
