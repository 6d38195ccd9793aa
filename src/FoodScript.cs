using UnityEngine;

/// <summary>
/// Holds the energy a cell gains on eating this item.
/// </summary>
public class FoodScript : MonoBehaviour {

    public float minEnergy;
    public float maxEnergy;
    public float energy;
    // added sound
    public AudioClip HitSound;
 
	// Use this for initialization
	void Start () {
        // Fixed once at start so each item keeps one value in [minEnergy, maxEnergy].
        energy = Random.Range(minEnergy, maxEnergy);
	}
	
	// Update is called once per frame
	void Update () {
        
	}

}
