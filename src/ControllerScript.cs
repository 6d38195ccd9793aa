/*
 * Runs one round of the cell game. While any Player-tagged object exists, each frame it ramps the
 * food and virus spawn intervals by difficulty and elapsed time, steers the selected cell toward
 * the clicked point, splits that cell on right click, spawns food and viruses on timers and
 * rewrites the scoreboard. The selected cell lives in selectedPlayerObject and is swapped by
 * SetPlayerObject, which a cell calls when it is clicked; materials show which cell is selected.
 * The static points total and the public foodHit, virusHit and cellCount counters are raised by
 * the cells' collision code. When the last cell is gone it plays the death sound once, saves the
 * round's stats and shows the in-game menu 1.5 seconds later.
 */
using UnityEngine;

public class ControllerScript : MonoBehaviour {
    //player
    public Material selectedMaterial;       //the selected material
    public Material unselectedMaterial;    //the material for the unselected cell       
    public GameObject PlayerSpawnObject;// the object to spawn
    public GameObject[] foodSpawnObject;// the object to spawn
    public GameObject[] virusSpawnObject;// the object to spawn
    public GameObject selectedPlayerObject;
    //food and virus spawn
    public float lastFoodSpawn;// last time food was spawned
    public float foodSpawnTime = 1.0f;// for adjusting the food spawn rate
    public float lastVirusSpawn;// last time virus was spawned
    public float virusSpawnTime = 1.0f;// for adjusting the virus spawn rate
    public static int points;

    public int cellCount = 1;
    public AudioClip splitSound;
    public AudioClip deathSound;
    //stats for the game
    public int virusHit;
    public int foodHit;

    //time for the game
    public float gameSpawnTime;

    // seconds until the spawn rates stop changing, per difficulty
    private float easyTime = 480.0f;
    private float normalTime = 240.0f;
    private float hardTime = 120.0f;

    private bool dead = false;
    private float diedTime;

    // Use this for initialization
    void Start()
    {
        // Round start time. The spawn ramps, the scoreboard time, the saved GameTime and the food
        // points are all measured from here.
        gameSpawnTime = Time.time;
        selectedPlayerObject = GameObject.FindWithTag("Player");
        // selectedPlayerObject already holds this same object, so SetPlayerObject paints it
        // unselected and then selected again; the net effect is the selected material and zero
        // velocity on the starting cell.
        SetPlayerObject(GameObject.FindWithTag("Player"));
        // SpawnFood only spawns if foodSpawnTime has already passed since lastFoodSpawn, so this
        // call may spawn nothing.
        SceneSetup(Time.time);
        points = 0;
        ShowMenu(false);
        dead = false;
        // Delays the first virus by 2 seconds plus the virus interval, which is 1.5 s at the start
        // of a round, so about 3.5 s in.
        lastVirusSpawn = Time.time + 2.0f; 
    }

    // Update is called once per frame
    void Update()
    {

        if (anyPlayerObjectsLeft())
        {
            // If the selected cell was destroyed, another Player-tagged cell is picked and painted
            // selected. Movement, splitting, spawning and the scoreboard skip this frame and
            // resume on the next one.
            if (selectedPlayerObject == null)
            {
                selectedPlayerObject = GameObject.FindGameObjectWithTag("Player");
                SetMaterial(selectedPlayerObject, selectedMaterial, 0);
            }
            else
            {
            // Both intervals ramp linearly over the difficulty's time limit: food from 0.5 up to
            // 2.0 s and virus from 1.5 down to 0.25 s. After the limit the last values set are
            // kept. Example on Normal (240 s) at 120 s: food 0.5 + 1.5/240*120 = 1.25 s, virus 1.5
            // - 1.25/240*120 = 0.875 s.
            float timePassed = Time.time - gameSpawnTime;

            switch (MainGameControllerScript.gameSettings.selectedDifficulty)
            {
                case MainGameControllerScript.Difficulty.Easy:                    
                    if (timePassed < easyTime)
                    {
                        foodSpawnTime = 0.5f + 1.5f / easyTime * timePassed;
                        virusSpawnTime = 1.5f - 1.25f / easyTime * timePassed;
                    }
                    break;
                case MainGameControllerScript.Difficulty.Normal:
                    if (timePassed < normalTime)
                    {
                        foodSpawnTime = 0.5f + 1.5f / normalTime * timePassed;
                        virusSpawnTime = 1.5f - 1.25f / normalTime * timePassed;
                    }
                    break;
                case MainGameControllerScript.Difficulty.Hard:
                    if (timePassed < hardTime)
                    {
                        foodSpawnTime = 0.5f + 1.5f / hardTime * timePassed;
                        virusSpawnTime = 1.5f - 1.25f / hardTime * timePassed;
                    }
                    break;
            }

            SetPlayerDestination();
           

            HandleDivide();
            SpawnFood();
            SpawnVirus();
            UpdateScoreboard();
            }
        }
        else if (!dead)
        {
            // The dead flag makes this branch run once per round, so the sound plays and the stats
            // are saved a single time.
            dead = true;
            diedTime = Time.time;
            AudioSource.PlayClipAtPoint(deathSound, Vector3.zero, MainGameControllerScript.gameSettings.effectVolumen);
            CollectAndSaveStats();
        }
        if (dead && Time.time > diedTime + 1.5f)
        {
            // Pushing diedTime to float.MaxValue keeps the condition above false from now on, so
            // the menu is shown once.
            diedTime = float.MaxValue;
            ShowMenu(true);
        }
    }

    private void CollectAndSaveStats()
    {
        OneGameStatsScript data = new OneGameStatsScript();
        data.Score = points;
        // Measured at the frame the death was noticed, the same way the scoreboard measures time.
        data.GameTime = Time.time - gameSpawnTime;
        data.FoodEaten = foodHit;
        data.VirusesKilled = virusHit;
        data.CellCount = cellCount;
        StatsScript.AddGameStats(data);
    }

    private void ShowMenu(bool showIt)
    {
        // Enumerating a Transform yields its direct children. Each child's renderer and collider
        // are toggled, so hidden items can be neither seen nor clicked, and the parent is left as
        // is.
        var menu = GameObject.FindGameObjectWithTag("InGameMenu");
        foreach (Transform i in menu.transform)
        {
            i.renderer.enabled = showIt;
            i.collider.enabled = showIt;
        }
    }


    private bool anyPlayerObjectsLeft()
    {
        if (GameObject.FindGameObjectsWithTag("Player").Length == 0)
        {
            return false;
        }
        return true;
    }

    void HandleDivide()
    {
        // Right mouse press splits the selected cell only when its energy is above 2.0. The new
        // cell starts at the same position with its destination set there, so it stays put. The
        // energy is halved between both cells, e.g. 3.0 becomes 1.5 and 1.5, and each Energy
        // assignment also recomputes that cell's speed.
        if (Input.GetMouseButtonDown(1) && selectedPlayerObject.GetComponent<PlayerScript>().Energy > 2.0f)
        {
            // The new cell is painted unselected, so control stays with the original cell.
            GameObject newCell = Instantiate(PlayerSpawnObject) as GameObject;
            SetMaterial(newCell, unselectedMaterial, 0);
            newCell.GetComponent<PlayerScript>().Destination = selectedPlayerObject.transform.position;
            newCell.transform.position = selectedPlayerObject.transform.position;
            float newEnergy = selectedPlayerObject.GetComponent<PlayerScript>().Energy;
            newCell.GetComponent<PlayerScript>().Energy = newEnergy / 2;
            selectedPlayerObject.GetComponent<PlayerScript>().Energy = newEnergy / 2;
            AudioSource.PlayClipAtPoint(splitSound, selectedPlayerObject.transform.position, MainGameControllerScript.gameSettings.effectVolumen);
            cellCount++;
        }
    }

    // makes a cell interractable by the player
    public void SetPlayerObject(GameObject go)
    {
        // The old selection is repainted before the new one. SetMaterial skips a null old
        // selection, and the new cell's velocity is cleared.
        SetMaterial(selectedPlayerObject, unselectedMaterial, 0);
        SetMaterial(go, selectedMaterial, 0);
        selectedPlayerObject = go;
        go.rigidbody.velocity = new Vector3(0, 0, 0);
    }

    // sets a material to a gameobject
    // index represent what sub mesh to change if any
    void SetMaterial(GameObject gameObject, Material material, int index)
    {
        if (gameObject != null)
        {
            // Renderer.materials returns a copy of the array, so the change only takes effect once
            // the array is assigned back below. An out-of-range index logs an error and leaves the
            // materials unchanged.
            Material[] materials = gameObject.renderer.materials;
            if (index >= materials.Length)
            {
                Debug.LogError("Index out of bounce for materials");
                return;
            }
            materials[index] = material;
            gameObject.renderer.materials = materials;
        }
    }


    // Add points to the score
    public void AddPoints(int p)
    {
        if (GameObject.FindGameObjectsWithTag("Player").Length >= 0)
        {
            points += p;
        }
    }

    void UpdateScoreboard()
    {
        // Each row left-aligns the label in 12 characters and right-aligns the value in 6, e.g.
        // "Points       :    42". Values longer than 6 characters are not cut.
        GameObject.Find("3dScoreboard").GetComponent<TextMesh>().text =
            string.Format("{0,-12} :{1,6}", "Difficulty", MainGameControllerScript.gameSettings.selectedDifficulty.ToString()) +
            string.Format("\r\n{0,-12} :{1,6}", "Points", points.ToString()) +
            string.Format("\r\n{0,-12} :{1,6}", "Virus killed", virusHit.ToString()) +
            string.Format("\r\n{0,-12} :{1,6}", "Food Eaten", foodHit.ToString()) +
            string.Format("\r\n{0,-12} :{1,6}", "Cell Count", cellCount.ToString()) +
            string.Format("\r\n{0,-12} :{1,6}", "GameTime", (Time.time - gameSpawnTime).ToString("0.00"));
    }

    void SetPlayerDestination()
    {
        // Acts only while the left button is held and the mouse ray hits a collider. The hit's x
        // and y become the destination, with z fixed at -0.1, the same plane that food and viruses
        // spawn on.
        if (!Input.GetMouseButton(0))
        {
            return;
        }
        Ray coordMouse = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        RaycastHit info;
        if (!Physics.Raycast(coordMouse, out info))
        {
            return;
        }
        Vector3 newDist = new Vector3();
        newDist.x = info.point.x;
        newDist.y = info.point.y;
        newDist.z = -0.1f;
        selectedPlayerObject.GetComponent<PlayerScript>().Destination = newDist;
    }

    void SpawnFood()
    {
        // Food is placed at a random angle and a radius up to 5.25, inside the 5.5 radius that
        // cells are clamped to. Because the radius is uniform, spawns gather toward the centre. It
        // is then pushed by a random force of up to 5 per axis at a random point within one unit
        // of the origin.
        if (Time.time > (lastFoodSpawn + foodSpawnTime))
        {
            lastFoodSpawn = Time.time;
            // Always the first food prefab.
            GameObject food = Instantiate(foodSpawnObject[0]) as GameObject;
            Vector3 pos = new Vector3();
            float angle = Random.Range(0,Mathf.PI*2);
            float length = Random.Range(0,5.25f);
            pos.x = Mathf.Cos(angle) * length;
            pos.y = Mathf.Sin(angle) * length;
            pos.z = -0.1f;

            Vector3 force = new Vector3();
            Vector3 forcePoint = new Vector3();
            force.x = Random.Range(-1.0f,1.0f);
            force.y = Random.Range(-1.0f,1.0f);
            force.z = 0.0f;
            forcePoint.x = Random.Range(-1.0f,1.0f);
            forcePoint.y = Random.Range(-1.0f,1.0f);
            forcePoint.z = 0.0f;
            food.rigidbody.AddForceAtPosition(force*5,forcePoint);
            food.transform.position = pos;
        }
    }

    void SpawnVirus()
    {
        if (Time.time > (lastVirusSpawn + virusSpawnTime))
        {
            // Integer Random.Range excludes its maximum, so index 0 or 1 is picked and only the
            // first two virus prefabs are used.
            int nextSpawn = Random.Range(0, 2);
            lastVirusSpawn = Time.time;
            GameObject virus = Instantiate(virusSpawnObject[nextSpawn]) as GameObject;
            Vector3 pos = new Vector3();
            float angle = Random.Range(0, Mathf.PI * 2);
            float length = Random.Range(0, 5.25f);
            pos.x = Mathf.Cos(angle) * length;
            pos.y = Mathf.Sin(angle) * length;
            pos.z = -0.1f;

            Vector3 force = new Vector3();
            Vector3 forcePoint = new Vector3();
            force.x = Random.Range(-1.0f, 1.0f);
            force.y = Random.Range(-1.0f, 1.0f);
            force.z = 0.0f;
            forcePoint.x = Random.Range(-1.0f, 1.0f);
            forcePoint.y = Random.Range(-1.0f, 1.0f);
            forcePoint.z = 0.0f;
            virus.rigidbody.AddForceAtPosition(force * 5, forcePoint);
            virus.transform.position = pos;
        }
    }


    // Add the first food
    void SceneSetup(float time)
    {
        SpawnFood();
    }

    //get a random vectro 3 with values between min and max
    static Vector3 GetRandomVector3(float minLength, float maxLength)
    {
        // Each axis is drawn on its own, so the result lies in a cube from min to max on every
        // axis; its length is not limited to that range.
        return new Vector3
        {
            x=UnityEngine.Random.Range(minLength, maxLength),
            y = UnityEngine.Random.Range(minLength, maxLength),
            z = UnityEngine.Random.Range(minLength, maxLength),            
        };
    }
}
