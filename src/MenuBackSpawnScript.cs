/*
 * Spawns decorative objects behind the menu. Once spawnRate seconds have passed since the last
 * spawn, it creates a random ObjectList entry and schedules its destruction after lifeTime. It
 * places the object at a random x and z at height -2, pushes it sideways and tilts it.
 */
using UnityEngine;

public class MenuBackSpawnScript : MonoBehaviour {
    private float lastSpawn;
    public float spawnRate;
    public float lifeTime;
    public GameObject[] ObjectList;
    // Use this for initialization
    void Start()
    {

    }

	// Update is called once per frame
    void Update()
    {
        
	    if(Time.time > lastSpawn + spawnRate)
        {
            Spawn();
        }
    }

    private void Spawn()
    {
        lastSpawn = Time.time;
        // Integer Random.Range excludes 3, so indices 0 to 2 are picked and ObjectList needs at
        // least three entries.
        int nextSpawn = Random.Range(0, 3);
        GameObject decoration = Instantiate(ObjectList[nextSpawn]) as GameObject;

        Destroy(decoration, lifeTime);

        Vector3 pos = new Vector3();
        pos.x = Random.Range(-20.0f, 20.0f);
        pos.y = -2;
        pos.z = Random.Range(-5.0f, 40.0f);

        Vector3 force = new Vector3();
        Vector3 forcePoint = new Vector3();
        force.x = Random.Range(-1.0f, 1.0f);
        force.y = 0.0f;
        force.z = Random.Range(-1.0f, 1.0f); 
        forcePoint.x = Random.Range(-1.0f, 1.0f);
        forcePoint.y = 0.0f;
        forcePoint.z = Random.Range(-1.0f, 1.0f);
        
        decoration.transform.position = pos;
        decoration.rigidbody.AddForceAtPosition(force * 5, forcePoint);
        decoration.transform.RotateAround(new Vector3(1,0,0),70);
    }
}
