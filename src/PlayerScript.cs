/*
 * Drives one player cell: it moves toward a destination, dies after Lifetime seconds or when its
 * energy drops below zero, and shows its energy on a child text mesh. It also steps a lifetime
 * animation through an 8x8 texture atlas. Setting Energy recomputes Speed and the display, so
 * energy changes must go through the property. A dangerous virus drains energy on contact, and
 * food adds energy and awards points through the controller; both are destroyed on contact.
 * Clicking a cell makes it the controller's selected cell.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    // player
    private float spawnTime;
    public float Lifetime;
    private float energy;
    private float speed;
    public float maxSpeed;
    public float epsilon;
    private Vector3 destination;
    private bool onTheMove;
    public AudioClip CellDeath;

    public float SpawnTime
    {
        get
        {
            return spawnTime;
        }
        set
        {
            spawnTime = value;
        }
    }

    public float Energy
    {
        get
        {
            return energy;
        }
        set
        {
            energy = value;
            // Speed is 2*(sqrt(energy/2)+1), capped at maxSpeed. For example, energy 8 gives
            // 2*(2+1) = 6, and energy 0 gives 2.
            float newSpeed = (Mathf.Sqrt(energy / 2.0f) + 1) * 2;
            if (newSpeed > maxSpeed)
            {
                newSpeed = maxSpeed;
            }
            Speed = newSpeed;
            // update the energy display
            UpdateEnergyDisplay();
        }
    }

    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
        }
    }

    public Vector3 Destination
    {
        get
        {
            return destination;
        }
        set
        {
            destination = value;
            // Any new destination, even the current position, restarts movement.
            onTheMove = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Only an object named exactly Player starts at zero energy. Instantiated cells get a
        // "(Clone)" name suffix and keep the energy the controller gave them right after
        // Instantiate, before this Start runs.
        if (gameObject.name.Equals("Player"))
        {
            Energy = 0.0f;
        }
        SpawnTime = Time.time;
        // Turns off collisions between this cell and every cell present now; cells spawned later
        // do the same in their own Start, so all cells pass through each other.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject i in objs)
        {
            if (i != gameObject)
            {
                Physics.IgnoreCollision(i.GetComponentInChildren<Collider>(), GetComponentInChildren<Collider>());
            }
        }
    }

    void OnMouseDown()
    {        
        GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerScript>().SetPlayerObject(gameObject);        
    }

    // Update is called once per frame
    void Update()
    {
        if (CheckForDeath())
        {
            AudioSource.PlayClipAtPoint(CellDeath, transform.position, MainGameControllerScript.gameSettings.effectVolumen);
            Destroy(gameObject);
        }
        else
        {
            UpdateTexture();
            MovePlayer();
        }
    }

    // return true if the player is dead
    private bool CheckForDeath()
    {
        // Energy of exactly 0 still counts as alive.
        return ((Time.time > SpawnTime + Lifetime) || (Energy < 0.0f)) ? true : false;
    }

    //move towards the destination
    private void MovePlayer()
    {
        // Velocity is cleared every frame so physics pushes don't drift the cell. Movement sets
        // the position directly at Speed units per second and stops within epsilon of the
        // destination.
        rigidbody.velocity = new Vector3(0, 0, 0);
        if (onTheMove)
        {
            Vector3 original = transform.position;
            Vector3 diff = (destination - original);
            if (diff.magnitude > epsilon)
            {
                diff.Normalize();
                original = original + diff * Speed * Time.deltaTime;
                transform.position = original;                
            }
            else
            {
                onTheMove = false;
            }
        }
        //check for border
        if (this.transform.position.magnitude > 5.5f)
        {
            // Outside radius 5.5 the cell is moved to radius 5.45 at the same angle from the
            // origin. Assigning the Vector2 to the position sets z to 0.
            float angle = Mathf.Atan2(this.transform.position.y, this.transform.position.x);
            Vector2 newPos = new Vector3();
            newPos.x = Mathf.Cos(angle) * 5.45f;
            newPos.y = Mathf.Sin(angle) * 5.45f;
            this.transform.position = newPos;
        }
    }
    
    //stupit way to update the texture, cause texturing problems where it flipped textures back and forth
	private void UpdateTexture()    
	{
		// Maps the lived fraction to one of 64 atlas frames, moving left to right from the top
		// row. For example, fraction 0.5 gives frame 32: column 0, row 7-4 = 3, offset (0, 0.375).
		float fractionLived = (Time.time - SpawnTime) / Lifetime;
        int theShownTextureIndex = (int)Mathf.Floor(64 * fractionLived);
        int Xindex = theShownTextureIndex % 8;
        int Yindex = 7 - theShownTextureIndex/8;
        Vector2 temp;
        temp.x = Xindex*0.125f;
        temp.y = Yindex * 0.125f;
        // Animates the second material, so the renderer needs at least two.
        renderer.materials[1].SetTextureOffset("_MainTex", temp);
	}


    // updates the energy display
    private void UpdateEnergyDisplay()
    {
        // Rounds down to one decimal, e.g. 1.99 shows as 1.9.
        float whatToDisplay = Mathf.Floor(Energy * 10.0f) / 10.0f;
        transform.FindChild("EnergyDisplay").GetComponent<TextMesh>().text = whatToDisplay.ToString("0.0");
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        // Viruses are checked on every frame of contact as well as on entry, so a virus that
        // becomes dangerous while touching still hits.
        if (collisionInfo.gameObject.tag.StartsWith("Virus"))
        {
            HandleVirusCollision(collisionInfo);
        }
    }

    private void HandleVirusCollision(Collision collisionInfo)
    {
        VirusScript otherObject = collisionInfo.gameObject.GetComponent<VirusScript>();
        //only reduce energy if it can do harm
        if (otherObject.dangerous)
        {
            Energy -= otherObject.energyDrain;
            // virusHit counts each dangerous virus absorbed, and the virus is destroyed along with
            // it.
            GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerScript>().virusHit++;
                    
            // play hit sound
            AudioSource.PlayClipAtPoint(otherObject.HitSound, otherObject.transform.position,
                MainGameControllerScript.gameSettings.effectVolumen);
            Destroy(otherObject.transform.gameObject);
        }
    }

    // handles the collision with food
    private void HandleFoodCollision(Collision collisionInfo)
    {
        FoodScript otherObject = collisionInfo.gameObject.GetComponent<FoodScript>();
        Energy += otherObject.energy;

        ControllerScript control = GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerScript>();

        // giving points for food found
        int numCells = GameObject.FindGameObjectsWithTag("Player").Length;
        // Points are food energy × number of cells × seconds since the round started, cut to an
        // int. For example, energy 1.5 with 2 cells at 40 s gives 120. The cell count includes
        // this cell.
        float points = otherObject.energy * numCells * (Time.time - control.gameSpawnTime);
        control.AddPoints((int)points);
        control.foodHit++;

        // play hit sound        
        AudioSource.PlayClipAtPoint(otherObject.HitSound, otherObject.transform.position,
            MainGameControllerScript.gameSettings.effectVolumen);


        Destroy(otherObject.transform.gameObject);
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag.StartsWith("Virus"))
        {
            HandleVirusCollision(collisionInfo);
        }
        // Food is handled only on first contact, unlike viruses.
        if (collisionInfo.gameObject.tag.StartsWith("Food"))
        {
            HandleFoodCollision(collisionInfo);
        }
    }
}
