/*
 * Drives the game from text. Start registers a builder that creates each scene's objects with
 * their inspector values, then loads scene 0. After that, each line from standard input runs as
 * one command: a click, held keys, a mouse move, a teleport, a wait of whole frames, or a look at
 * an object. Any reply is printed, followed by a status line. Commands and status share the
 * engine's object list, which Find searches by name, and Start must run before any command so that
 * a scene exists.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays the engine's part: builds each scene's objects, runs one command a line from standard
// input and prints what it says, then the status.
Host.Start();
string line;
// The loop ends when a script calls Application.Quit or standard input closes. The status line is
// printed after every command, even one that says nothing.
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    string said = Host.Run(line);
    if (said != null)
    {
        Console.WriteLine(said);
    }
    Console.WriteLine(Host.Status());
}

public static class Host
{
    public static void Start()
    {
        // The builder must be set before the first load, because Engine.Load calls it to fill the
        // object list it has just emptied.
        SceneManager.build = Build;
        Engine.Load(0);
    }

    /// <summary>
    /// Gives the first object made with that name, or null. Names such as wall repeat, so
    /// Find("wall") gives the first wall built, the one at (0, 10).
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

    // The scene's index and, in the game, the player's position and the photos held.
    public static string Status()
    {
        GameObject player = Find("player");
        // The player exists only in scene 1, so the other scenes show just their index.
        return $"scene {SceneManager.loaded}" + (player == null ? "" : $" player {player.transform.position} photos {player.GetComponent<Player>().fotos.Count}");
    }

    // Runs one command; returns what it has to say, or null.
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        GameObject target = words.Length > 1 ? Find(words[1]) : null, player = Find("player");
        // Here && binds tighter than ||. A click, goto or show whose object is not found fails,
        // and so does a goto in a scene with no player.
        if (target == null && new[] { "click", "goto", "show" }.Contains(command) || command == "goto" && player == null)
        {
            return "unknown object " + (target == null ? words[1] : "player");
        }
        switch (command)
        {
            case "click":
                // The method runs on the object's scripts at once, without a frame. Any scene it
                // asked for is then loaded straight away instead of at the end of a frame.
                string said = target.SendMessage(words[2]) ? null : "unknown method " + words[2];
                Engine.LoadNext();
                return said;
            case "press":
            case "hold":
                // Each comma-separated name must be a declared KeyCode. Enum.TryParse also accepts
                // numbers, which IsDefined rejects, and -1 marks any name that failed.
                KeyCode[] keys = words[1].Split(',').Select(k => Enum.TryParse(k, out KeyCode key) && Enum.IsDefined(key) ? key : (KeyCode)(-1)).ToArray();
                if (keys.Contains((KeyCode)(-1)))
                {
                    return "unknown key in " + words[1];
                }
                // Held keys stay set through every frame of the command, while keys down count
                // only in the first, since Engine.Frame clears keysDown at its end. So hold A,W 10
                // moves with both keys for 10 frames.
                Input.keys.UnionWith(keys);
                Input.keysDown.UnionWith(keys);
                Frames(command == "press" ? 1 : int.Parse(words[2]));
                Input.keys.Clear();
                return null;
            case "wait":
                // Seconds become frames of 0.02 s, rounded to the nearest whole frame, so wait 7.9
                // runs 395 frames.
                Frames((int)MathF.Round(Number(words[1]) / Time.deltaTime));
                return null;
            case "mouse":
                // The mouse is in screen units, which Camera.ScreenToWorldPoint adds to the
                // camera's position. One frame lets the scripts read it.
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                Frames(1);
                return null;
            case "goto":
                // Only x and y are copied, so the player keeps z 0. The frame that follows lets
                // the contacts see it overlapping the target.
                player.transform.position = new Vector3(target.transform.position.x, target.transform.position.y);
                Frames(1);
                return null;
            case "show":
                return Show(target);
            default:
                return "unknown command " + line;
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    static string Show(GameObject o)
    {
        Transform t = o.transform;
        // The rotation is the z angle in degrees, kept from 0 to 360 by eulerAngles, so -90 shows
        // as 270.0.
        string said = $"{o.name} active {o.activeSelf} parent {t.parent?.gameObject.name ?? "none"} position {t.position} rotation {t.rotation.eulerAngles.z:F1}";
        Image image = o.GetComponent<Image>();
        if (image != null)
        {
            said += $" sprite {image.sprite?.name} alpha {image.canvasRenderer.GetAlpha()}";
        }
        SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            said += $" alpha {sprite.color.a}";
        }
        foreach (AudioSource source in o.GetComponents<AudioSource>())
        {
            said += $" | {source.clip?.name} time {source.time:F2} playing {source.isPlaying}";
        }
        return said;
    }

    /// <summary>
    /// The parent is set while the object still stands at the origin, and the world position
    /// afterwards. So x and y are world coordinates, whatever the parent's place or turn.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y);
        return o;
    }

    static BoxCollider2D Box(GameObject o, float width, float height, bool trigger)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static AudioSource Sound(GameObject o, string clip, float length)
    {
        AudioSource source = o.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip, length);
        return source;
    }

    static GameObject Item(string name, bool photo)
    {
        // Every item starts at (-5, -2) with a 1 by 1 trigger and a sprite named after it.
        GameObject o = Make(name, -5, -2, tag: "Item");
        PegaItem item = o.AddComponent<PegaItem>();
        item.retrato = photo;
        item.img = new Sprite { name = name };
        Box(o, 1, 1, true);
        return o;
    }

    // The objects that scene holds, in build order 0 menu, 1 game, 2 end, 3 other, with the inspector's values.
    static void Build(int scene)
    {
        // Scene 0 gets the menu and the music, scene 1 the music and the game, and scenes 2 and 3
        // only the menu.
        if (scene != 1)
        {
            GameObject menu = Make("menu", 0, 0);
            menu.AddComponent<MenuScript>().menu = menu;
            for (int i = 0; i < 4; i++)
            {
                Make("image" + i, 0, 0, menu).AddComponent<Image>();
            }
        }
        if (scene < 2)
        {
            GameObject music = Make("music", 0, 0);
            music.AddComponent<AudioSource>();
            music.AddComponent<AudioPlayer>();
        }
        if (scene == 1)
        {
            BuildGame();
        }
    }

    // A house of 30 by 20 units: cupboards in three rows at the top, the rest below.
    static void BuildGame()
    {
        GameObject player = Make("player", 0, -3, tag: "Player");
        // Sound gives a source a clip of that name and length, here 2 seconds.
        Sound(player, "steps", 2);
        Player script = player.AddComponent<Player>();
        script.portaretrato = new Sprite { name = "portrait" };
        // The tests expect 0.1 units per frame: 10 frames of W move the player 1 unit.
        player.AddComponent<PlayerControler>().speed = 0.1f;
        Box(player, 1, 1, false);
        // The Rigidbody2D lets the player's contacts count, since the engine pairs two colliders
        // only when one of their objects has one.
        player.AddComponent<Rigidbody2D>();

        GameObject canvas = script.canvass = Make("canvas", 0, 0);
        GameObject panel = Make("panel", 0, 0, canvas);
        panel.AddComponent<Image>();
        Make("frame", 0, 0, panel).AddComponent<Image>();
        Make("spacehint", 0, 0, canvas).SetActive(false);
        Make("ehint", 0, 0, canvas).SetActive(false);

        GameObject camera = Make("camera", 0, -3, tag: "MainCamera");
        // Set again after Make to give z -10, so the camera starts 10 units behind the player at
        // (0, -3).
        camera.transform.position = new Vector3(0, -3, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<FixCamera>()._player = player;

        for (int i = 0; i < 4; i++)
        {
            // The four photos start in the player's list of held photos.
            script.fotos.Add(Item("photo" + i, true));
        }
        Item("letter", false);
        GameObject shadow = Make("shadow", 5, -3, tag: "sombra");
        shadow.AddComponent<SpriteRenderer>();
        Box(shadow, 2, 2, true);

        GameObject door = Make("door", 0, -8);
        porta porta = door.AddComponent<porta>();
        Sound(door, "open", 2);
        porta.fecha = Sound(door, "close", 3);
        porta.portaGb = Make("leaf", 0, -8, door);
        porta.Xspeed = 5;
        Box(door, 2, 2, true);

        // Top and bottom walls at y 10 and -10 are 30 wide; side walls at x 15 and -15 are 20
        // tall; all are solid.
        foreach ((float x, float y, float width, float height) in new[] { (0f, 10f, 30f, 1f), (0f, -10f, 30f, 1f), (15f, 0f, 1f, 20f), (-15f, 0f, 1f, 20f) })
        {
            Box(Make("wall", x, y, tag: "parede"), width, height, false);
        }

        GameObject spots = Make("spots", 0, 0);
        for (int i = 0; i < 21; i++)
        {
            // Seven columns 4 apart from x -12 to 12, and three rows 3 apart from y 8 down to 2.
            // For example, cupboard9 is at (-4, 5).
            float x = -12 + 4 * (i % 7), y = 8 - 3 * (i / 7);
            GameObject cupboard = Make("cupboard" + i, x, y, tag: "moveis");
            // A solid 1 by 1 box and a 2 by 2 trigger share a centre. The player overlaps the
            // trigger from less than 1.5 units away on each axis, and the solid box only from less
            // than 1.
            Box(cupboard, 1, 1, false);
            Box(cupboard, 2, 2, true);
            // Child 0 marks the drawer's open place, one unit below the cupboard, and child 1 its
            // closed place. The tests read these by index.
            Make("open" + i, x, y - 1, cupboard);
            Make("closed" + i, x, y, cupboard);
            AbrirGaveta gaveta = cupboard.AddComponent<AbrirGaveta>();
            // The drawer has no parent, so moving it leaves the cupboard in place.
            gaveta.gaveta = Make("drawer" + i, x, y);
            gaveta.speed = 5;
            pontosArmarios spot = Make("spot" + i, x, y, spots).AddComponent<pontosArmarios>();
            spot.gaveta = gaveta.gaveta;
            spot.armario = cupboard;
        }

        GameObject spawns = Make("spawns", 0, 0);
        for (int i = 0; i < 10; i++)
        {
            // Ten points at y -6, 3 apart, from x -13.5 to 13.5.
            Make("spawn" + i, -13.5f + 3 * i, -6, spawns);
        }

        // On layer 2, so that its own sight line skips it.
        GameObject enemy = Make("enemy", -10, -5);
        enemy.layer = 2;
        Box(enemy, 1, 1, false);
        // A solid box and a trigger of the same size.
        Box(enemy, 1, 1, true);
        enemy.AddComponent<Rigidbody2D>();
        inimigo inimigo = enemy.AddComponent<inimigo>();
        inimigo.pontos = spawns;
        inimigo.pontosFotos = spots;
        inimigo.scriptp = script;
        inimigo.PlayerObg = player;
        inimigo.speed = 3;
        // Six units to the enemy's right, as its child, so it turns with the enemy.
        Make("sight", -4, -5, enemy);
    }
}
