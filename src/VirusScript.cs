/*
 * Gives each virus a random drain within its configured range and keeps it harmless for benignTime
 * seconds after spawning. During that time its colour fades from green to red until it turns
 * dangerous.
 */
using UnityEngine;

public class VirusScript : MonoBehaviour {
	public float minEnergyDrain;
	public float maxEnergyDrain;
	public float energyDrain;
	public AudioClip HitSound;
	public bool dangerous;
	private float spawnTime;
	public float benignTime;

	// Use this for initialization
	void Start () {
		energyDrain = Random.Range (minEnergyDrain, maxEnergyDrain);
		dangerous = false;
		spawnTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (!dangerous && Time.time > spawnTime + benignTime) {
						dangerous = true;			
		}
		if (!dangerous) {
			// After 1 of 4 benign seconds, red is 0.25 and green is 0.75; once dangerous, the
			// colour stays as last set.
			float red = (1.0f / benignTime) * (Time.time - spawnTime);
			float green = 1.0f - (1.0f / benignTime) * (Time.time - spawnTime);
			renderer.material.color = new Color(red,green,0.0f,1.0f);
		}
	}
}
