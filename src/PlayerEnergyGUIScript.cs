using UnityEngine;

public class PlayerEnergyGUIScript : MonoBehaviour {
    public Color color;
	// Use this for initialization
	void Start () {
        // Tints this object once at start.
        renderer.material.color = color;
	}

}
