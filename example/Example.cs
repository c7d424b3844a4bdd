// The start: does the engine's part for the game's scripts. It declares the build scenes in code,
// loads scene 0, runs frames in real time and follows one typed command a line (see README.md).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Example
{
    /// <summary>
    /// Commands are read on a background thread but run here, between frames, so scripts and the
    /// engine are only touched from this thread; with no command waiting, frames keep running in
    /// real time.
    /// </summary>
    public static void Main()
    {
        Start();
        // Read lines queue here until the main loop takes them, so a burst of typed or piped lines
        // runs one after another with no frames between them, unless a command runs frames itself.
        var lines = new BlockingCollection<string>();
        // The thread is a background one, so a thread still blocked in ReadLine does not keep the
        // process alive after Main returns, as when a script sets Engine.Quit.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            // Marks the end of input; once the queued lines are used up, IsCompleted turns true
            // and Main returns.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!Engine.Quit && !lines.IsCompleted)
        {
            if (lines.TryTake(out var line))
            {
                Do(line);
            }
            else
            {
                // Run(1) still runs one frame and then sleeps 15 ms, so idle frames come no faster
                // than about one every 15 ms.
                Engine.Run(1);
            }
        }
    }

    /// <summary>
    /// The build list is filled only once, so calling Start again reloads scene 0 without adding
    /// duplicates. Index order matters: 0 Splash, 1 Level1, 2 Level2, 3 Menu, 4 Loading.
    /// </summary>
    public static void Start()
    {
        if (Engine.Scenes.Count == 0)
        {
            Engine.Scenes.Add(("Splash", () => Make("Splash").AddComponent<loadMenu>()));
            // Level1 and Level2 are built by the same method, so they hold the same objects.
            Engine.Scenes.Add(("Level1", Level));
            Engine.Scenes.Add(("Level2", Level));
            Engine.Scenes.Add(("Menu", Menu));
            Engine.Scenes.Add(("Loading", () => Make("Loading").AddComponent<Loading>()));
        }
        SceneManager.LoadScene(0);
        // LoadScene only queues the index. This frame builds scene 0 and runs Awake at its end,
        // and the scripts' Start waits for the next frame, which the main loop runs.
        Engine.Frame();
    }

    public static void Do(string line)
    {
        // Empty entries are dropped, so repeated spaces do not matter and a blank line gives no
        // words, which the null case ignores.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // Command reading blocks for that long; lines typed meanwhile queue and run
                    // afterwards.
                    Engine.Run(int.Parse(words[1]));
                    break;
                case "key":
                    // Enum.Parse is case sensitive, so "key F" works and "key f" fails and is
                    // logged. The first frame has the key down and the second has it up, so
                    // scripts see both GetKeyDown and GetKeyUp.
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    Engine.Frame();
                    Engine.Frame();
                    break;
                case "enter":
                case "stay":
                case "exit":
                    // The message name is built from the command: "enter" becomes
                    // OnTriggerEnter2D, "stay" OnTriggerStay2D and "exit" OnTriggerExit2D.
                    // Positions are never compared; the command itself asserts the overlap.
                    Trigger(Find(words[1]), Find(words[2]), $"OnTrigger{char.ToUpper(words[0][0])}{words[0][1..]}2D");
                    break;
                case "hit":
                    // The optional fourth word is the y of the vector given with the first
                    // object's collision, and the second object gets it negated. "hit Player Hyena
                    // 1" gives Player (0, 1) and Hyena (0, -1); without the word, both get 0.
                    float normalY = words.Length > 3 ? float.Parse(words[3]) : 0;
                    GameObject a = Find(words[1]), b = Find(words[2]);
                    if (InContact(a, b))
                    {
                        a.SendMessage("OnCollisionEnter2D", new Collision2D(b, new Vector2(0, normalY)));
                        b.SendMessage("OnCollisionEnter2D", new Collision2D(a, new Vector2(0, -normalY)));
                    }
                    break;
                case "call":
                    // Only public methods without parameters can be called, static or instance.
                    Call(Find(words[1]), words[2]);
                    break;
                case "load":
                    // A word that parses as a number is always taken as an index, so "load 3" and
                    // "load Menu" both load the menu.
                    if (int.TryParse(words[1], out int index))
                    {
                        SceneManager.LoadScene(index);
                    }
                    else
                    {
                        SceneManager.LoadScene(words[1]);
                    }
                    // The scene swaps at the end of a frame and starts in the next.
                    Engine.Frame();
                    Engine.Frame();
                    break;
                case "pref":
                    // The value is rejoined with single spaces, so repeated spaces inside it
                    // collapse. It is stored as a string, so a script reading the key with GetInt
                    // or GetFloat gets that call's default.
                    PlayerPrefs.SetString(words[1], string.Join(' ', words.Skip(2)));
                    break;
                case "show":
                    var obj = Find(words[1]);
                    // Velocity reads none when the object has no Rigidbody2D.
                    Console.WriteLine($"{obj.name}: position {obj.transform.position}, velocity {obj.GetComponent<Rigidbody2D>()?.velocity.ToString() ?? "none"}, " +
                                      $"scale {obj.transform.localScale}, active {obj.activeSelf}");
                    break;
                case "python":
                    // \n outside a quoted string stands for a new line.
                    var code = Regex.Replace(line.Substring(7), @"('[^']*'|""[^""]*"")|\\n", m => m.Groups[1].Success ? m.Value : "\n");
                    UnityPython.CreateEngine().Execute(code);
                    break;
                default:
                    throw new ArgumentException($"unknown command {words[0]}");
            }
        }
        catch (Exception e)
        {
            // Reflection wraps a script's exception in TargetInvocationException, so the inner
            // one's message is logged. A missing word shows up as an index-out-of-range message.
            // Either way, Do returns and reading goes on.
            Debug.LogError((e.InnerException ?? e).Message);
        }
    }

    // An active object is found before an inactive one of the same name.
    private static GameObject Find(string name)
    {
        // OrderBy is stable, so among objects of equal activity the earliest in Engine.Objects
        // wins. Objects kept out of Engine.Objects, such as the missile prefab, cannot be found;
        // its clones appear as Misile(Clone).
        return Engine.Objects.OrderBy(o => !o.activeSelf).FirstOrDefault(o => o.name == name)
            ?? throw new ArgumentException($"no object {name}");
    }

    // Both objects get the message, each with the other's collider, as in Unity.
    private static void Trigger(GameObject a, GameObject b, string message)
    {
        if (InContact(a, b))
        {
            a.SendMessage(message, b.GetComponent<Collider2D>());
            b.SendMessage(message, a.GetComponent<Collider2D>());
        }
    }

    private static bool InContact(GameObject a, GameObject b)
    {
        // Only state is checked, never positions or sizes: each object must be active and its
        // first Collider2D enabled, and an object without one fails.
        bool touching = new[] { a, b }.All(o => o.activeSelf && o.GetComponent<Collider2D>() is Collider2D c && c.enabled);
        if (!touching)
        {
            Console.WriteLine($"no contact: {a.name} and {b.name} need active objects with enabled colliders");
        }
        return touching;
    }

    private static void Call(GameObject obj, string methodName)
    {
        foreach (var component in obj.GetComponents<Component>())
        {
            // Components are tried in order, starting with the Transform, and GetMethod with no
            // argument types finds only public methods. Only the first match runs, even if a later
            // component has the same method.
            var method = component.GetType().GetMethod(methodName, Type.EmptyTypes);
            if (method != null)
            {
                var result = method.Invoke(component, null);
                // A void method prints just the call; any other appends " = " and its result.
                Console.WriteLine($"{obj.name}.{methodName}()" + (method.ReturnType == typeof(void) ? "" : $" = {result}"));
                return;
            }
        }
        throw new ArgumentException($"{obj.name} has no public {methodName}()");
    }

    private static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0)
    {
        // The object is also registered, since the GameObject constructor adds it to
        // Engine.Objects.
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    // An object with a box collider, a trigger or not.
    private static GameObject Body(string name, bool trigger, string tag = "Untagged", float x = 0, float y = 0)
    {
        var obj = Make(name, tag, x, y);
        obj.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return obj;
    }

    private static AudioClip Clip(string name) => new AudioClip { name = name };

    private static AchievementPanelManager AchievementPanel()
    {
        var panel = Make("AchievementPanel").AddComponent<AchievementPanelManager>();
        panel.animator = panel.gameObject.AddComponent<Animator>();
        return panel;
    }

    private static void CrossFade()
    {
        var crossFade = Make("CrossFade", "CrossFade");
        crossFade.AddComponent<Animator>();
        crossFade.AddComponent<levelLoader>();
    }

    private static void Menu()
    {
        var closeGame = Make("CloseGame").AddComponent<CloseGame>();
        closeGame.ContainerButtons = Make("ContainerButtons").AddComponent<Animator>();
        closeGame.ScrollMenuView = Make("ScrollMenuView").AddComponent<Animator>();
        // This is set before any script runs, so the menu's scripts start with showed already
        // true.
        closeGame.ScrollMenuView.SetBool("showed", true);
        Make("Leaderboard").AddComponent<leaderBoard>().panelAnimator = Make("LeaderboardPanel").AddComponent<Animator>();
        AchievementPanel();
        CrossFade();
    }

    private static void Level()
    {
        // Load runs Awake only after the whole build, so the order of AddComponent calls here does
        // not matter to the scripts' lookups in Awake or Start.
        var player = Body("Player", false, "Player", 0, 1);
        var personaje = player.AddComponent<PersonajeController>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        Body("Sword", true).AddComponent<FinnSword>().personajeController = personaje;
        CrossFade();
        var camera = Make("Camera", "MainCamera", 0, 5);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>().personaje = player.transform;

        var hud = Make("HUD").AddComponent<HUD>();
        hud.puntos = Make("Score").AddComponent<TextMeshProUGUI>();
        // The three lives and the score are parented to the HUD, so a BroadcastMessage from the
        // HUD object also reaches them.
        hud.vidas = new[] { Make("Life1"), Make("Life2"), Make("Life3") };
        foreach (var child in hud.vidas.Append(hud.puntos.gameObject))
        {
            child.transform.parent = hud.transform;
        }
        var gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.hud = hud;
        gameManager.characterController = personaje;
        gameManager.ClipPerderVida = Clip("life lost");
        gameManager.gameObject.AddComponent<AudioManager>();

        foreach (var (name, valor) in new[] { ("Coin1", 5f), ("Coin2", 10f) })
        {
            // Each coin gets its own clip object, all named coin.
            var coin = Body(name, true).AddComponent<Coin>();
            coin.valor = valor;
            coin.sonido = Clip("coin");
        }

        var chest = Body("Chest", true).AddComponent<Chest>();
        chest.gameObject.AddComponent<Animator>();
        chest.key = Make("ChestPrompt");
        chest.key.AddComponent<Animator>();
        chest.openChestAudioSource = chest.gameObject.AddComponent<AudioSource>();
        chest.openChestAudioSource.clip = Clip("chest open");
        chest.quantasLlavesSuma = 2;
        // These two objects are tied to no field, so scripts can reach them only by tag or name.
        Make("ChestKey", "Chest key").AddComponent<Animator>();
        Make("ChestKeyCount", "Chest key q").AddComponent<TextMeshProUGUI>();

        var door = Body("Door", true).AddComponent<Door>();
        door.keyHelp = Make("DoorPrompt").AddComponent<Animator>();
        var doorSprite = Body("DoorSprite", false);
        door.doorSpriteAnimator = doorSprite.AddComponent<Animator>();
        // The door gets the sprite's solid box collider, separate from its own trigger collider.
        door.doorSpriteBoxCollider = doorSprite.GetComponent<BoxCollider2D>();
        door.audioSource = door.gameObject.AddComponent<AudioSource>();
        door.doorFail = Clip("door fail");
        door.doorSuccess = Clip("door open");

        // The hyena starts at x 6, inside its range of -8 to 8.
        var hyena = Body("Hyena", false, "EnemieNoV", 6, 1);
        hyena.AddComponent<Animator>();
        hyena.AddComponent<Rigidbody2D>();
        var hyenaScript = hyena.AddComponent<Hyena>();
        hyenaScript.Velocidad = 2;
        hyenaScript.minX = -8;
        hyenaScript.maxX = 8;

        var snake = Body("Snake", false, "Enemie", -3, 1);
        snake.AddComponent<Animator>();
        snake.AddComponent<Rigidbody2D>();
        snake.AddComponent<Snake>();

        // The missile prefab is kept out of the scene; the vulture instantiates it.
        var misile = Body("Misile", false, "Misile");
        misile.AddComponent<Rigidbody2D>();
        misile.AddComponent<Animator>();
        misile.AddComponent<Misile>();
        misile.AddComponent<Explosion>();
        // The prefab is removed only after its components are added, so it keeps them for
        // Instantiate to copy. Outside Engine.Objects it gets no Awake, Start, Update or movement.
        // It is not marked destroyed, so it does not compare equal to null.
        Engine.Objects.Remove(misile);
        var vulture = Make("Vulture", "Untagged", 0, 8);
        vulture.AddComponent<Rigidbody2D>().gravityScale = 0;
        var vultureScript = vulture.AddComponent<Vulture>();
        vultureScript.minX = -6;
        vultureScript.maxX = 6;
        vultureScript.misilePrefab = misile;

        Body("GoUp", true).AddComponent<GoUpPlatform>().ForceUp = 15;
        Body("Ground", false);
        Body("Limits", true).AddComponent<levelLimits>();
        Body("Goal", true).AddComponent<Final>();
        var panel = AchievementPanel();
        // The box and Achievement1 share the one panel made just above.
        var box = Body("AchievementBox", true).AddComponent<ArchivementBoxCollider>();
        box.ArchivementNumber = 2;
        box.achievementPanelManager = panel;
        Body("Achievement1", true).AddComponent<Archivement1>().achievementPanelManager = panel;
    }
}
