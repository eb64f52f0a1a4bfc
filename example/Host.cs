// The engine's part, which Unity plays in the real build: builds the scene and the prefabs that the
// assets would hold (sprites and clips are blank placeholders), runs frames, turns typed commands
// into taps, keys, contacts and button clicks, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Length in seconds of every simulated frame; the seconds given to "wait" and "hold" are
    /// converted with it, so one second is 20 frames.
    /// </summary>
    public const float FrameTime = 0.05f;

    // The figure of the cat's last landing.
    static GameObject landed;

    /// <summary>
    /// Reads commands from standard input until the input ends or TJApp.Quit has been called. Blank
    /// lines and lines starting with '#' are skipped; every other line is echoed, run, and followed
    /// by a print of the screen.
    /// </summary>
    public static void Main()
    {
        BuildScene();
        Show();
        string line;
        // The quit flag is checked before reading, so a Quit triggered by one command ends the
        // loop without consuming another line.
        while (!TJApp.quitting && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length > 0 && !line.StartsWith("#"))
            {
                Console.WriteLine("> " + line);
                Run(line);
                Show();
            }
        }
    }

    /// <summary>
    /// A new scene as the game's scene holds it, its prefabs registered, started with one frame and
    /// the main menu open.
    /// </summary>
    public static void BuildScene()
    {
        // Clears all scene objects and prefabs so that BuildScene can be called again for a fresh
        // run; the remembered landing figure belonged to the old scene, so it is dropped as well.
        Engine.Reset();
        landed = null;
        // A registered builder runs again on every Instantiate, so each LoadUIForms call gets a
        // new copy of the form.
        Resources.Register("MyPrefabs/UI/MainGameUIForm", BuildGameForm);
        Resources.Register("MyPrefabs/UI/MainMenu", BuildMainMenu);
        Resources.Register("MyPrefabs/UI/Levels", BuildLevels);
        Resources.Register("MyPrefabs/UI/Settings", () => new GameObject("Settings"));
        // Level 1's map has two figures and level 2's map has three.
        Resources.Register("MyPrefabs/GuanQia/map_1", () => BuildMap(1, 2));
        Resources.Register("MyPrefabs/GuanQia/map_2", () => BuildMap(2, 3));

        new GameObject("UI Root").AddComponent<GameRootManager>();
        new GameObject("Game Data").AddComponent<GameData>();
        GameObject sound = new GameObject("Sound Player");
        sound.AddComponent<AudioSource>();
        // One blank clip per SoundType name, in enum order, which is the order SoundPlayer uses
        // when it indexes clips by (int)type.
        Set(sound.AddComponent<SoundPlayer>(), "clips", Enum.GetNames(typeof(SoundPlayer.SoundType)).Select(n => new AudioClip { name = n }).ToArray());
        new GameObject("Ads").AddComponent<ADsManager>();
        new GameObject("Services").AddComponent<ServicesManager>();
        // Both tables are indexed by level number; index 0 is unused.
        new GameObject("Camera Sizes").AddComponent<CameraSizeManager>().cameraSize = new float[] { 0, 16, 24 };
        // Start positions by level number: level 1 starts at (0, 10, 0) and level 2 at (0, 14, 0).
        new GameObject("Player Positions").AddComponent<PlayerPositionManager>().playerPosition = new[] { Vector3.zero, new Vector3(0, 10, 0), new Vector3(0, 14, 0) };

        // Instantiate wakes the menu's behaviours at once; the second frame runs their Start.
        Engine.Frame(FrameTime);
        GameRootManager.instance.LoadUIForms("MainMenu");
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// MainGameUIForm and GameManager sit on the same root object, because MainGameUIForm finds the
    /// manager with GetComponent.
    /// </summary>
    static GameObject BuildGameForm()
    {
        GameObject form = new GameObject("MainGameUIForm");
        GameManager manager = form.AddComponent<GameManager>();
        form.AddComponent<MainGameUIForm>();
        manager.stars = 3;

        GameObject holder = Make("Cat Holder", form);
        GameObject cat = Make("Cat", holder);
        cat.tag = "Player";
        cat.AddComponent<Rigidbody2D>();
        cat.AddComponent<Collider2D>();
        Cat player = cat.AddComponent<Cat>();
        player.catParentTransform = holder.transform;
        player.jumpForce = 1500;
        player.sideForce = 500;
        // Private serialized fields are filled through reflection, since the inspector would set
        // them in the real build.
        Set(player, "mySprite", cat.AddComponent<SpriteRenderer>());
        Set(player, "tail", cat.AddComponent<TrailRenderer>());
        Set(player, "jumpParticles", Make("Jump Particles", cat).AddComponent<ParticleSystem>());
        Make("Body", cat).AddComponent<Animator>();
        manager.playerTransform = cat.transform;

        GameObject view = Make("Main Camera", form);
        view.tag = "MainCamera";
        view.AddComponent<Camera>();
        // Set returns the component it was given, so two of its fields can be set in one chained
        // call.
        Set(Set(view.AddComponent<CameraFollow>(), "target", cat.transform), "offset", new Vector3(0, 0, -10));
        view.AddComponent<CameraResize>().bg = Make("Background", form).transform;

        Panel("Tap Screen", form);
        manager.mapTransform = Make("Map", form).transform;
        manager.gamePanel = Panel("Game Panel", form);
        manager.scoreText = Label("Score", manager.gamePanel);
        manager.fillImage = Panel("Progress", manager.gamePanel).GetComponent<Image>();
        manager.sliderAndPauesButtonPanel = Panel("Pause Button", form);
        // Panels created inactive are left out of Screen until the game switches them on.
        manager.pauseSettingPauesButtonPanel = Panel("Pause Panel", form, false);

        manager.wonPanel = Panel("Win Panel", form, false);
        WinPanel win = manager.wonPanel.AddComponent<WinPanel>();
        Set(win, "scoreText", Label("Score", manager.wonPanel));
        Set(win, "bestScoreText", Label("Best", manager.wonPanel));
        Set(win, "guanQiaText", Label("Level", manager.wonPanel));
        GameObject starBar = Panel("Star Bar", manager.wonPanel);
        // Three inactive star panels, Star 1 to Star 3 in that order, become both the Star Bar's
        // children and its stars array.
        manager.starBar = Set(starBar.AddComponent<StarDisplay>(), "stars", new[] { 1, 2, 3 }.Select(n => Panel("Star " + n, starBar, false)).ToArray());

        manager.loseAdsPanel = Panel("Revive Panel", form, false);
        manager.coinsRespwnButton = Panel("Coin Revive Button", manager.loseAdsPanel, false);
        manager.losePanel = Panel("Lose Panel", form, false);
        LoseUIPanel lose = manager.losePanel.AddComponent<LoseUIPanel>();
        Set(lose, "scoreText", Label("Score", manager.losePanel));
        Set(lose, "guanQiaText", Label("Level", manager.losePanel));
        Set(lose, "bestScoreText", Label("Best", manager.losePanel));
        return form;
    }

    static GameObject BuildMainMenu()
    {
        GameObject menu = new GameObject("MainMenu");
        DataDisplay data = menu.AddComponent<DataDisplay>();
        data.totalScore = Label("Total Score", menu);
        data.currentLevel = Label("Current Level", menu);
        return menu;
    }

    /// <summary>
    /// Three level buttons whose levelName is "CurrencyLevel" plus the level number. Each one's lit
    /// stars start inactive, while its dark stars and lock start active.
    /// </summary>
    static GameObject BuildLevels()
    {
        GameObject levels = new GameObject("Levels");
        for (int n = 1; n <= 3; n++)
        {
            GameObject button = Panel("Level " + n, levels);
            LevelIco icon = Set(button.AddComponent<LevelIco>(), "levelName", "CurrencyLevel" + n);
            GameObject info = Panel("Info", button);
            Set(icon, "infoObj", info);
            Set(icon, "lockObj", Panel("Lock", button));
            for (int star = 1; star <= 3; star++)
            {
                Set(icon, "star" + star + "Light", Panel("Star " + star, info, false));
                Set(icon, "star" + star + "Dark", Make("Dark Star " + star, info));
            }
        }
        return levels;
    }

    /// <summary>
    /// The figures alternate sides and each sits 6 units lower than the one before: figure 1 at
    /// (-6, 2), figure 2 at (6, -4), figure 3 at (-6, -10).
    /// </summary>
    static GameObject BuildMap(int level, int figures)
    {
        GameObject map = new GameObject("map_" + level);
        for (int n = 1; n <= figures; n++)
        {
            GameObject figure = Make("Figure " + n, map);
            figure.tag = "Figure";
            figure.transform.localPosition = new Vector3(n % 2 == 0 ? 6 : -6, 8 - 6 * n, 0);
            figure.AddComponent<SpriteRenderer>();
            figure.AddComponent<Collider2D>();
            Figure script = figure.AddComponent<Figure>();
            Set(script, "activeSprite", new Sprite { name = "lit" });
            // Each figure's particle object starts inactive.
            Set(script, "particles", Make("Particles", figure, false).AddComponent<ParticleSystem>().gameObject);
        }
        Make("Death Zone", map).AddComponent<DeathZone>();
        Make("Stop Zone", map).AddComponent<CameraStopFollowZone>();
        return map;
    }

    /// <summary>
    /// Passing worldPositionStays as false keeps the new child's local position at zero relative to
    /// its parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent.transform, false);
        made.SetActive(active);
        return made;
    }

    // UI panels, buttons and icons are images.
    static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        GameObject panel = Make(name, parent, active);
        panel.AddComponent<Image>();
        return panel;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    // Sets a serialized field, as the inspector does.
    static T Set<T>(T component, string field, object value)
    {
        // A field name the type does not declare makes GetField return null, and the SetValue call
        // then throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    /// <summary>
    /// Plays one command, then runs its frames.
    /// </summary>
    public static void Run(string command)
    {
        // The first word selects the action and the second, when present, is its argument. Every
        // case runs one frame unless it sets frames itself.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        int frames = 1;
        switch (words[0])
        {
            case "play":
                OpenGame().Init();
                break;
            case "level":
                OpenGame().LoadLevelsGame(int.Parse(argument));
                break;
            // A tap sets both the pressed-this-frame flag and the held flag. Input is cleared
            // after the frame, so the tap lasts exactly one frame.
            case "tap":
                Input.mouseButton = true;
                Input.mouseButtonDown = true;
                break;
            // Only the pressed flag is set here; the held flag is set again before each frame in
            // the loop below. For example, "hold 0.5" runs 10 frames: the first is pressed and
            // held, the other nine are held only.
            case "hold":
                Input.mouseButtonDown = true;
                frames = Frames(argument);
                break;
            case "left":
                Input.keysDown.Add(KeyCode.LeftArrow);
                break;
            case "right":
                Input.keysDown.Add(KeyCode.RightArrow);
                break;
            case "escape":
                Input.keysDown.Add(KeyCode.Escape);
                break;
            case "land":
                Land(int.Parse(argument));
                break;
            case "hit":
                // A temporary object with no components strikes the figure and is destroyed right
                // after the contact.
                GameObject stone = new GameObject("Stone");
                Touch(FigureAt(int.Parse(argument)), stone);
                Object.DestroyImmediate(stone);
                break;
            case "leave":
                Leave();
                break;
            case "fall":
                Enter<DeathZone>();
                break;
            case "stopzone":
                Enter<CameraStopFollowZone>();
                break;
            case "click":
                // Targets the first enabled behaviour, in FindObjectsOfType order, that has a
                // public parameterless method with the given name. If none has one, the command
                // does nothing and only the frame runs.
                MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.enabled && b.GetType().GetMethod(argument, Type.EmptyTypes) != null);
                target?.GetType().GetMethod(argument, Type.EmptyTypes).Invoke(target, null);
                break;
            case "wait":
                frames = Frames(argument);
                break;
            // An unknown command returns before the frame loop, so no frame is run.
            default:
                Console.WriteLine("unknown command: " + command);
                return;
        }
        for (int i = 0; i < frames; i++)
        {
            // Input.Clear at the end of each frame resets the held flag, so a hold has to restore
            // it before every frame.
            Input.mouseButton |= words[0] == "hold";
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Seconds are parsed with the invariant culture and rounded to whole frames, with a minimum of
    /// one: "1" gives 20 frames and "0.01" gives 1.
    /// </summary>
    static int Frames(string seconds) => Math.Max(1, (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / FrameTime));

    // The menu's play button and the level buttons close the open form and open the game.
    static MainGameUIForm OpenGame()
    {
        Transform root = GameRootManager.instance.transform;
        while (root.childCount > 0)
        {
            Object.DestroyImmediate(root.GetChild(0).gameObject);
        }
        return GameRootManager.instance.LoadUIForms("MainGameUIForm").GetComponent<MainGameUIForm>();
    }

    /// <summary>
    /// Numbering starts at 1 and follows the order in which the figures were created, counting only
    /// active figures.
    /// </summary>
    static GameObject FigureAt(int number) => Object.FindObjectsOfType<Figure>()[number - 1].gameObject;

    static GameObject Player => Object.FindObjectOfType<Cat>().gameObject;

    /// <summary>
    /// The figure is remembered so that a later "leave" knows which contact to end.
    /// </summary>
    static void Land(int number)
    {
        landed = FigureAt(number);
        // Physics would have carried the cat onto the figure.
        Player.transform.position = landed.transform.position + Vector3.up;
        // Both sides receive the collision, each with the other object and an upward contact
        // normal, the same as a landing from above would give.
        Touch(Player, landed);
        Touch(landed, Player);
    }

    static void Touch(GameObject touched, GameObject other)
    {
        touched.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { normal = Vector3.up } } });
    }

    /// <summary>
    /// Does nothing if there was no landing or the landed figure has been destroyed, because a
    /// destroyed Object tests false. Otherwise the figure gets collision and trigger exits, and the
    /// cat gets a trigger exit from the figure.
    /// </summary>
    static void Leave()
    {
        if (landed)
        {
            landed.SendMessage("OnCollisionExit2D", new Collision2D { gameObject = Player });
            landed.SendMessage("OnTriggerExit2D", Player.GetComponent<Collider2D>());
            Player.SendMessage("OnTriggerExit2D", landed.GetComponent<Collider2D>());
        }
    }

    static void Enter<T>() where T : Component
    {
        // The first active component of type T receives a trigger entry from the cat's collider.
        Object.FindObjectOfType<T>().gameObject.SendMessage("OnTriggerEnter2D", Player.GetComponent<Collider2D>());
    }

    /// <summary>
    /// What the screen shows: each open form's visible images and texts and its camera's size.
    /// </summary>
    public static string Screen()
    {
        List<string> shown = new List<string>();
        Transform root = GameRootManager.instance.transform;
        for (int i = 0; i < root.childCount; i++)
        {
            Describe(root.GetChild(i), shown);
        }
        return string.Join(" | ", shown);
    }

    static void Describe(Transform part, List<string> shown)
    {
        if (!part.gameObject.activeSelf)
        {
            return;
        }
        Text text = part.GetComponent<Text>();
        Image image = part.GetComponent<Image>();
        Camera view = part.GetComponent<Camera>();
        // Each form is headed by its name in brackets.
        if (part.parent == GameRootManager.instance.transform)
        {
            shown.Add("[" + part.gameObject.name + "]");
        }
        if (text != null)
        {
            shown.Add(part.gameObject.name + ": " + text.text);
        }
        if (image != null)
        {
            // Fill is shown with two decimals, and only when below 1; a progress image at 0.5
            // reads "Progress 0.50".
            shown.Add(part.gameObject.name + (image.fillAmount < 1 ? " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
        }
        if (view != null)
        {
            shown.Add("camera " + view.orthographicSize);
        }
        for (int i = 0; i < part.childCount; i++)
        {
            Describe(part.GetChild(i), shown);
        }
    }

    static void Show()
    {
        Console.WriteLine("screen: " + Screen());
    }
}
