/*
 * A clickable 3D menu entry. Hovering tints it SelectedColor, plays a sound and pulses its width;
 * leaving restores the colour and scale. Releasing a click loads scene MenuIndex, or quits on -1,
 * and Escape loads scene 0 from any entry.
 */
using UnityEngine;

public class GameMenuItemScript : MonoBehaviour
{
    public int MenuIndex;// the level for the menu option
    private Vector3 orgScale;
    public Color MainColor;// the colour when not selected
    public Color SelectedColor;// the colour when selected
    public AudioClip menuSelectSound;

	// Use this for initialization
	void Start () {
        renderer.material.color = MainColor;
        orgScale = transform.localScale;
	}
	

    void OnMouseEnter()
    {
        renderer.material.color = SelectedColor;
        AudioSource.PlayClipAtPoint(menuSelectSound, Vector3.zero);
    }

    void OnMouseExit()
    {
        renderer.material.color = MainColor;
        transform.localScale = orgScale;
    }

    void OnMouseOver()
    {
        // Width grows by |sin(5t)|*0.25, pulsing between the original size and +0.25 about 1.6
        // times a second.
        transform.localScale = orgScale + new Vector3(Mathf.Abs(Mathf.Sin(Time.time * 5) * 0.25f), 0, 0);
    }

    void OnMouseUp()
    {        
        if (MenuIndex == -1)
        {
            Application.Quit();
        }
        else
        {
            Application.LoadLevel(MenuIndex);
        }
    }
    void Update()
    {
       if(Input.GetKeyUp(KeyCode.Escape))
       {
           Application.LoadLevel(0);
       }
    }
}
