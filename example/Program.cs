// The host: what the Unity editor's scenes and the player do for the game. It builds each scene of
// the build list when it loads, runs the frames and turns typed commands into input.
using System.Globalization;
using System.Reflection;
using EPOOutline;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Set from the Application.quitting event, so a script that calls Application.Quit ends the loop
// below once the current command returns.
bool quit = false;
Application.quitting += () => quit = true;
// The static constructor runs before this first call, so the build list and the sceneLoaded hook
// are in place before "Main" is loaded.
Console.WriteLine(Host.Load("Main"));
string line;
// The loop also stops when standard input ends, since ReadLine then gives null.
while (!quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(Host.Command(line));
}

public static class Host
{
    /// <summary>
    /// 0.02 s is 50 frames a second; Run turns seconds into frames with this, for example 0.5 s
    /// into 25 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    /// <summary>The objects the host built in the active scene, by name.</summary>
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

    /// <summary>
    /// Click action of each named button; Status prints the x scale of each of these buttons'
    /// objects.
    /// </summary>
    private static readonly Dictionary<string, UnityAction> buttons = new Dictionary<string, UnityAction>();
    /// <summary>
    /// The two objects LevelStatus checks for an enabled Outlinable and for Messable.IsMessed.
    /// </summary>
    private static readonly string[] messables = { "Bed", "Toys" };

    static Host()
    {
        // Invariant culture keeps the decimal point as "." in every formatted number of the status
        // line, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The order fixes the build indexes: Main 0, Level 1, Win 2, Lose 3.
        Engine.BuildList = new[] { "Main", "Level", "Win", "Lose" };
        // Build runs from SceneManager.FinishLoad at the end of a frame, after the old scene's
        // objects are destroyed.
        SceneManager.sceneLoaded += Build;
    }

    /// <summary>Loads a scene and runs until it is awake.</summary>
    public static string Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // LoadScene only marks the scene as pending. The first frame ends by building it, and the
        // second sends Awake and Start to the new behaviours, so two frames are the fewest that
        // leave the scene awake.
        Run(2 * FrameTime);
        return Status();
    }

    public static string Command(string line)
    {
        // A blank line gives no words, so words[0] throws IndexOutOfRangeException and the caller
        // gets "unknown command".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "hover":
                    // Each component on the object that handles pointer entry is called once with
                    // an empty event. A name not built in this scene throws KeyNotFoundException.
                    Array.ForEach(Objects[words[1]].GetComponents<IPointerEnterHandler>(), handler => handler.OnPointerEnter(new PointerEventData()));
                    break;
                case "leave":
                    Array.ForEach(Objects[words[1]].GetComponents<IPointerExitHandler>(), handler => handler.OnPointerExit(new PointerEventData()));
                    break;
                case "move":
                    // Takes the form "move x z seconds". The axes stay held through the extra half
                    // second run below, so "move 1 0 1" walks for 50 + 25 = 75 frames.
                    Engine.HoldAxis("Horizontal", Number(words[1]));
                    Engine.HoldAxis("Vertical", Number(words[2]));
                    Run(Number(words[3]));
                    break;
                case "tab":
                case "space":
                    // Parsing ignores case, so "tab" gives KeyCode.Tab. The key is cleared at the
                    // end of the next frame, so only the first frame of the half second below sees
                    // it.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[0], true));
                    break;
                case "wait":
                    Run(Number(words[1]));
                    break;
                default:
                    // Any other first word is taken as a button name. A name with no button throws
                    // KeyNotFoundException.
                    buttons[words[0]]();
                    break;
            }
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException or KeyNotFoundException)
        {
            return $"unknown command: {line}";
        }
        // Every accepted command is followed by 25 frames before the status is read, so tweens and
        // state changes it started show in the result.
        Run(0.5f);
        string status = Status();
        // The axes are let go after the status line, so that it shows the walk.
        Engine.HoldAxis("Horizontal", 0f);
        Engine.HoldAxis("Vertical", 0f);
        return status;
    }

    public static void Run(float seconds)
    {
        // MathF.Round rounds halves to even. So "wait 0.01" gives 0.5 frames, rounded to 0, and
        // runs nothing, while 0.03 gives 1.5, rounded to 2. Zero or negative times run no frames.
        for (int frames = (int)MathF.Round(seconds / FrameTime); frames > 0; frames--)
            Engine.RunFrame(FrameTime);
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name not built in this scene. It returns null when the
    /// object lacks the component.
    /// </summary>
    public static T Get<T>(string name) => Objects[name].GetComponent<T>();

    public static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        // Parts joined with " | ", for example "Main | panel hidden | start 1.00 | howto 1.00 |
        // back 1.00 | exit 1.00".
        var parts = new List<string> { scene };
        if (scene == "Main")
            parts.Add("panel " + (Objects["HowToPlay"].activeSelf ? "shown" : "hidden"));
        if (scene == "Level")
            parts.AddRange(LevelStatus());
        // Build clears buttons and Objects together and every button is made through Button or
        // New, so each key has an object here.
        parts.AddRange(buttons.Keys.Select(name => $"{name} {Objects[name].transform.localScale.x:0.00}"));
        return string.Join(" | ", parts);
    }

    private static IEnumerable<string> LevelStatus()
    {
        var player = Objects["Player"].transform;
        var animator = player.GetComponent<Animator>();
        // The trigger is read before the reset below, so a punch set since the last status line
        // shows exactly once.
        string punch = animator.GetBool("Punch") ? " punch" : "";
        // The punch clip would use up the trigger; here the status line does.
        animator.ResetTrigger("Punch");
        var fade = Get<Image>("Fade");
        var parents = $"Mom {Objects["Mom"].transform.position} Dad {Objects["Dad"].transform.position}";
        return new[]
        {
            "timer " + Get<TextMeshProUGUI>("Timer").text,
            $"tidiness {Get<Slider>("Tidiness").value:0.00}",
            "hearts " + new[] { 1, 2, 3 }.Count(i => Objects[$"Heart {i}"].activeSelf),
            "next " + Get<Image>("WhoIs").sprite.name,
            "mode " + (Objects["Mess icon"].activeSelf ? "mess" : "tidy"),
            $"player {player.position} facing {player.eulerAngles.y:0} " + (animator.GetBool("IsRunning") ? "running" : "idle") + punch,
            "outlined " + string.Join(" ", messables.Where(name => Get<Outlinable>(name).enabled)),
            "messed " + string.Join(" ", messables.Where(name => Get<Messable>(name).IsMessed)),
            $"door {Objects["Door"].transform.eulerAngles}",
            fade.enabled ? $"fade {fade.color.a:0.00} | {parents}" : parents,
        };
    }

    /// <summary>
    /// Only "." is accepted as the decimal point, so "1,5" throws FormatException and the command
    /// is reported as unknown.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static void Build(Scene scene)
    {
        // The previous scene's names are dropped here. Objects kept across loads, such as the
        // tween runner, are never put in these maps.
        Objects.Clear();
        buttons.Clear();
        if (scene.name == "Main")
        {
            var menu = Add<MainMenu>("MainMenu");
            // Set puts the panel in the private field before the next frame's Awake, just as a
            // deserialized reference would be there.
            Set(menu, "howToPlayPanel", New("HowToPlay"));
            // The panel starts hidden, so the status line of a fresh Main shows "panel hidden".
            Objects["HowToPlay"].SetActive(false);
            Button("start", menu.StartGame);
            Button("howto", () => menu.HowToPlay(true));
            Button("back", () => menu.HowToPlay(false));
            Button("exit", menu.Exit);
        }
        else if (scene.name == "Level")
            BuildLevel();
        else
            buttons["main"] = Button("main", null).AddComponent<GoToMain>().LoadMain;
    }

    private static void BuildLevel()
    {
        var manager = Add<GameManager>("GameManager");
        Add<LevelManager>("LevelManager");
        // Set takes name and value pairs, so one call fills both boss fields.
        Set(manager, "momBoss", Parent("Mom", -1f), "dadBoss", Parent("Dad", 1f));
        // The door stands at z 8, between the parents' start at z 10 and the spot at z 7 that they
        // walk to.
        Add<DoorController>("Door").transform.position = new Vector3(0, 0, 8);

        var player = New("Player");
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        player.AddComponent<Rigidbody>();
        // With radius 1 against the default 0.5 of the messables' colliders, the player overlaps
        // one when their centres are closer than 1.5.
        player.AddComponent<Collider>().radius = 1f;
        Set(player.AddComponent<CharacterAnimatorController>(), "animator", player.AddComponent<Animator>());
        Set(player.AddComponent<CharacterMovement>(), "speed", 5f, "rotationSpeed", 5f, "lerpSpeed", 10f);
        var interaction = player.AddComponent<CharacterInteraction>();

        // The Bed and Toys sit at x -0.6 and 0.6, 1.2 apart, so from x 0, z 5 the player's
        // collider overlaps both.
        var bed = Messable("Bed", -0.6f).AddComponent<CloseObject>();
        bed.messedObject = New("Bed messed");
        bed.messedObject.SetActive(false);
        bed.cleanedObject = New("Bed made");
        Set(Messable("Toys", 0.6f).AddComponent<ForceAndActivate>(), "objectsToActivate", new[] { Toy("Ball"), Toy("Blocks") });

        var camera = Add<CameraResetter>("Camera");
        camera.transform.position = new Vector3(0, 10, -8);
        camera.speed = 5f;

        var fade = Add<Image>("Fade");
        fade.color = new Color(0, 0, 0, 0);
        fade.gameObject.AddComponent<FadingDisplay>();
        Add<Slider>("Tidiness").value = 1f;
        Objects["Tidiness"].AddComponent<TidinessDisplay>();
        Set(Add<HealthDisplay>("Hearts"), "hearts", new[] { New("Heart 1"), New("Heart 2"), New("Heart 3") });
        var whoIs = Add<Image>("WhoIs").gameObject.AddComponent<WhoIsDisplay>();
        whoIs.image = whoIs.GetComponent<Image>();
        // The chained assignment makes the Mom sprite both the first sprite shown and the one
        // WhoIsDisplay knows as Mom's.
        whoIs.momSprite = whoIs.image.sprite = new Sprite { name = "Mom" };
        whoIs.dadSprite = new Sprite { name = "Dad" };
        var mode = Add<Image>("Mode").gameObject.AddComponent<IsMessingDisplay>();
        Set(mode, "characterInteraction", interaction, "image", mode.GetComponent<Image>(),
            "messColor", new Color(1f, 0.3f, 0.3f, 1f), "cleanColor", new Color(0.3f, 0.8f, 1f, 1f),
            "messIcon", New("Mess icon"), "cleanIcon", New("Clean icon"));
        manager.timerText = Add<TextMeshProUGUI>("Timer");
    }

    private static Boss Parent(string name, float x)
    {
        var boss = Add<Boss>(name);
        boss.transform.position = new Vector3(x, 0, 10);
        // isMom is true only for the name "Mom". Mom starts at x -1, Dad at x 1, and both walk to
        // the same spot at (0, 0, 7).
        Set(boss, "isMom", name == "Mom", "roomPosition", new Vector3(0, 0, 7));
        return boss;
    }

    private static GameObject Messable(string name, float x)
    {
        var messable = New(name);
        messable.transform.position = new Vector3(x, 0, 5);
        messable.AddComponent<Collider>();
        messable.AddComponent<Messable>();
        var outline = messable.AddComponent<Outlinable>();
        // The ZoneHighlight gets the messable's own Outlinable through its "component" field.
        Set(messable.AddComponent<ZoneHighlight>(), "component", outline);
        return messable;
    }

    private static Rigidbody Toy(string name)
    {
        var body = New(name).AddComponent<Rigidbody>();
        body.transform.position = new Vector3(0.6f, 0.2f, 5);
        // Kinematic bodies are skipped by the frame's velocity step, so the toys stay in place
        // until something clears this flag.
        body.isKinematic = true;
        return body;
    }

    private static GameObject Button(string name, UnityAction click)
    {
        // Registering the same name again replaces the earlier click.
        buttons[name] = click;
        return Add<ButtonAnimations>(name).gameObject;
    }

    private static T Add<T>(string name) where T : Component => New(name).AddComponent<T>();

    /// <summary>
    /// A second object with the same name replaces the first in Objects, though both stay in the
    /// scene.
    /// </summary>
    private static GameObject New(string name) => Objects[name] = new GameObject(name);

    /// <summary>Sets serialized fields, given as name and value, as Unity's deserializer does.</summary>
    private static void Set(object target, params object[] fields)
    {
        // Fields come in name and value pairs. A name that is not found on the target's own type
        // gives null from GetField and the call throws, and private fields of base classes are not
        // found.
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
    }
}
