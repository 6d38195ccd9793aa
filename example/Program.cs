// The game's start: it plays the host's part that Unity plays for the scripts. It builds the five
// levels from plain objects with placeholder art and sound, runs frames of 0.02 s and reads typed
// commands, one a line (see README.md).
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    private const float FrameStep = 0.02f;

    public static void Main()
    {
        // Start must run before the loop: it resets the engine and loads level 0, and that load
        // happens at once because no frame is running yet, so the menu exists before the first
        // command is read.
        Start();
        string line;
        // The loop stops at the end of input or once a command has made the game quit; Running is
        // tested before ReadLine, so no further line is read after a quit.
        while (Host.Running && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
        // If input ends while the game still runs, Quit destroys every object and prints "quit",
        // the same end a quitting command would reach.
        if (Host.Running)
        {
            Application.Quit();
        }
    }

    public static void Start()
    {
        // Reset clears the scene and the registered levels first, so calling Start again gives a
        // fresh game with the same random sequence.
        Host.Reset();
        Host.RegisterLevel(0, MainMenu);
        Host.RegisterLevel(1, Game);
        Host.RegisterLevel(2, Instructions);
        // ScreenLevel returns the screen's script, and the lambda sets the effect clip on it; this
        // assignment is the whole body of the level builder.
        Host.RegisterLevel(3, () => ScreenLevel<SettingsGUIScript>().effectClip = Sound("Effect"));
        Host.RegisterLevel(4, () => ScreenLevel<StatsGUIScript>());
        Application.LoadLevel(0);
    }

    public static void Execute(string line)
    {
        // RemoveEmptyEntries lets words be separated by several spaces; a blank line gives no
        // words, so FirstOrDefault returns null and the null case ignores it.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            // Arguments are read by position and not checked: a missing one throws from the index,
            // and a malformed number throws from Parse.
            case "mouse": Host.Mouse(float.Parse(words[1]), float.Parse(words[2])); break;
            // Presses, releases and keys are only queued and take effect on the next frame, so a
            // press is seen only after a following wait.
            case "press": Host.Press(int.Parse(words[1])); break;
            case "release": Host.Release(int.Parse(words[1])); break;
            // The key name must match a KeyCode member exactly, since this Enum.Parse overload is
            // case-sensitive.
            case "key": Host.Key(Enum.Parse<KeyCode>(words[1])); break;
            case "wait":
                // The frame count is the rounded number of 0.02 s steps, so "wait 0.5" runs 25
                // frames and a wait below 0.01 s runs none; the loop also stops as soon as a frame
                // makes the game quit.
                for (int i = (int)Math.Round(float.Parse(words[1]) / FrameStep); i > 0 && Host.Running; i--)
                {
                    Host.Frame(FrameStep);
                }
                break;
            case "show": Show(); break;
            case null: break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    // Every live object with a renderer enabled, then what the last OnGUI pass drew.
    private static void Show()
    {
        foreach (GameObject o in Host.Objects.Where(o => o.renderer != null && o.renderer.enabled))
        {
            TextMesh text = o.GetComponent<TextMesh>();
            // Each object prints on one line: multi-line text is joined with " | ", and the
            // materials list shows each material's name with any texture offsets it has been
            // given.
            Console.WriteLine(o.name + " at " + o.transform.position + " scale " + o.transform.localScale
                + " colour " + o.renderer.material.color + " materials " + string.Join(", ", o.renderer.materials.AsEnumerable())
                + (text == null ? "" : " text " + text.text.Replace("\r\n", " | ")));
        }
        foreach (string drawn in Host.Drawn)
        {
            // Trailing whitespace is trimmed and inner line breaks become indented continuation
            // lines, so each GUI element starts on a line of its own.
            Console.WriteLine(drawn.TrimEnd().Replace("\r\n", "\n    "));
        }
    }

    private static void MainMenu()
    {
        // Every level builder starts with its own main controller, directly or through
        // ScreenLevel.
        MainController();
        MenuItem("Play", 1, 0, 2);
        MenuItem("Instructions", 2, 0, 1);
        MenuItem("Settings", 3, 0, 0);
        MenuItem("Stats", 4, 0, -1);
        MenuItem("Quit", -1, 0, -2);
        Clickable(Visible("About", 5, -4.5f, 0), 0.5f).AddComponent<AboutScript>();
        MenuBackSpawnScript spawner = new GameObject("MenuBackground").AddComponent<MenuBackSpawnScript>();
        spawner.spawnRate = 1;
        spawner.lifeTime = 3;
        // The decorations get a body but no collider, so neither rays nor collisions can reach
        // them, and Prefab takes them out of the scene so they appear only as copies.
        spawner.ObjectList = new[] { "Food", "Virus", "Cell" }.Select(name => Host.Prefab(Body(Visible(name + "Decoration", 0, 0, 0)))).ToArray();
        new GameObject("Watermark").AddComponent<WathermarkScript>().TheWathermark = Art("Watermark");
    }

    private static void Game()
    {
        MainController();
        // The same Material object becomes the controller's unselected material and the first slot
        // of both the player prefab and the starting cell.
        Material unselected = new Material { name = "Unselected" };
        // Adding scripts while a level is built wakes nothing, since Awake runs only once the
        // whole level exists, so the fields set after AddComponent are already in place when it
        // runs.
        ControllerScript controller = new GameObject("GameController") { tag = "GameController" }.AddComponent<ControllerScript>();
        controller.selectedMaterial = new Material { name = "Selected" };
        controller.unselectedMaterial = unselected;
        // Cell builds a live cell with its energy display, and Prefab then removes both from the
        // scene, leaving only the template.
        controller.PlayerSpawnObject = Host.Prefab(Cell(unselected));
        controller.foodSpawnObject = new[] { Host.Prefab(Food()) };
        controller.virusSpawnObject = new[] { Host.Prefab(Virus("VirusA")), Host.Prefab(Virus("VirusB")) };
        controller.splitSound = Sound("Split");
        controller.deathSound = Sound("Death");
        // This second cell stays in the scene as the one present when play begins.
        Cell(unselected);
        Visible("3dScoreboard", 8, 3, 0).AddComponent<TextMesh>();
        // Far behind the field, so the mouse ray always hits something and no cell touches it.
        Clickable(new GameObject("Background"), 50).transform.position = new Vector3(0, 0, 100);
        // The items keep their world position when parented: a button at (-1.5, 1, -1) under the
        // menu at (0, 1, -1) gets the local position (-1.5, 0, 0).
        Transform menu = new GameObject("InGameMenu") { tag = "InGameMenu" }.transform;
        menu.position = new Vector3(0, 1, -1);
        MenuItem("Play again", 1, -1.5f, 1, -1).transform.parent = menu;
        MenuItem("Menu", 0, 1.5f, 1, -1).transform.parent = menu;
    }

    private static void Instructions()
    {
        InstructionGUIScript script = ScreenLevel<InstructionGUIScript>();
        // The textures and the descriptions pair up by index, cell, food, then virus.
        script.textures = new[] { Art("CellIcon"), Art("FoodIcon"), Art("VirusIcon") };
        script.objectInfo = new[] { "Cell: select, move and split it", "Food: gives energy and points", "Virus: harmless while green, drains energy once red" };
    }

    // The screen's script and an item back to the main menu.
    private static T ScreenLevel<T>() where T : Component, new()
    {
        MainController();
        MenuItem("Back", 0, -6, -5);
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    private static void MainController()
    {
        GameObject controller = new GameObject("MainGameController");
        controller.AddComponent<AudioSource>();
        MainGameControllerScript script = controller.AddComponent<MainGameControllerScript>();
        AudioClip menuMusic = Sound("MenuMusic");
        // Both arrays hold five entries; only entry 1 differs, with GameMusic at volume 0.8, while
        // the rest use the menu clip at volume 1.
        script.GameMusic = new[] { menuMusic, Sound("GameMusic"), menuMusic, menuMusic, menuMusic };
        script.audioVolumen = new[] { 1, 0.8f, 1, 1, 1 };
    }

    private static GameObject MenuItem(string name, int level, float x, float y, float z = 0)
    {
        GameObject item = Clickable(Visible(name, x, y, z), 0.4f);
        GameMenuItemScript script = item.AddComponent<GameMenuItemScript>();
        script.MenuIndex = level;
        script.MainColor = new Color(1, 1, 1);
        script.SelectedColor = new Color(1, 0, 0);
        script.menuSelectSound = Sound("MenuSelect");
        return item;
    }

    // The cell named Player: a second material for its life's texture frames, and its energy display.
    private static GameObject Cell(Material unselected)
    {
        // The unselected material fills slot 0, so renderer.material returns it; at z -0.1 the
        // cell lies nearer the camera than pickups at z 0, so a mouse ray over both hits the cell
        // first.
        GameObject cell = Clickable(Body(Visible("Player", 0, 0, -0.1f, unselected, new Material { name = "CellSheet" })), 0.3f);
        cell.tag = "Player";
        PlayerScript player = cell.AddComponent<PlayerScript>();
        player.Lifetime = 10;
        player.maxSpeed = 6;
        player.epsilon = 0.05f;
        player.CellDeath = Sound("CellDeath");
        // Parented at z -0.2 under a cell at -0.1, the display keeps a local offset of (0, 0,
        // -0.1) and follows the cell.
        GameObject display = Visible("EnergyDisplay", 0, 0, -0.2f);
        display.transform.parent = cell.transform;
        display.AddComponent<TextMesh>();
        display.AddComponent<PlayerEnergyGUIScript>().color = new Color(1, 1, 0);
        return cell;
    }

    private static GameObject Food()
    {
        GameObject food = Pickup("Food", "Food");
        FoodScript script = food.AddComponent<FoodScript>();
        script.minEnergy = 0.5f;
        script.maxEnergy = 1.5f;
        script.HitSound = Sound("FoodHit");
        return food;
    }

    private static GameObject Virus(string name)
    {
        GameObject virus = Pickup(name, "Virus");
        VirusScript script = virus.AddComponent<VirusScript>();
        script.minEnergyDrain = 0.5f;
        script.maxEnergyDrain = 1.0f;
        script.benignTime = 3;
        script.HitSound = Sound("VirusHit");
        return virus;
    }

    // A small body that drifts on the field and can touch a cell.
    private static GameObject Pickup(string name, string tag)
    {
        // With both a body and a collider, a pickup is reported in collisions with cells, since
        // overlaps count only when at least one side has a body.
        GameObject o = Clickable(Body(Visible(name, 0, 0, 0)), 0.15f);
        o.tag = tag;
        return o;
    }

    private static GameObject Visible(string name, float x, float y, float z, params Material[] materials)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        // Without given materials the object gets one material named after itself, so Show lists
        // that name.
        o.AddComponent<Renderer>().materials = materials.Length > 0 ? materials : new[] { new Material { name = name } };
        return o;
    }

    private static GameObject Clickable(GameObject o, float radius)
    {
        o.AddComponent<SphereCollider>().radius = radius;
        return o;
    }

    private static GameObject Body(GameObject o)
    {
        o.AddComponent<Rigidbody>();
        return o;
    }

    private static Texture Art(string name) => new Texture { name = name };

    private static AudioClip Sound(string name) => new AudioClip { name = name };
}
