/*
 * Opens a fixed web page when a mouse click is released on this object.
 */
using UnityEngine;

public class AboutScript : MonoBehaviour {

    void OnMouseUp()
    {
        Application.OpenURL("http://studio.example/Blog/cellvivor/");
    }
}
