// Does the host's part and no more. Builds the scene the scripts expect, as a fresh game shows
// it, runs Awake and Start, then takes one typed command a line from standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static state shared by Main, Run, Show and the tests: Build sets game and halves, and Run and
/// Show act on whatever the latest Build made.
/// </summary>
public static class Program
{
    public static GameManager game;
    static CourtHalf[] halves;
    /// <summary>
    /// The GameManager fields that hold the moving bodies; Show leaves them out of its list of
    /// shown screens.
    /// </summary>
    static string[] bodies = { "ball", "player", "opponent", "ImpactPoint" };
    /// <summary>
    /// Only the GameObject fields named here start active in Fill; every other one, such as
    /// gamePlayUI, starts hidden.
    /// </summary>
    static string[] shownOn = bodies.Concat(new[] { "MainMenu", "MenuPenelSet", "cameraMain" }).ToArray();
    static bool quit;

    static void Main()
    {
        // Set by Application.Quit through its quitting event, which ends the loop before the next
        // line is read.
        Application.quitting += () => quit = true;
        Build();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// The stub's GameObject constructor adds each object to Engine.objects, so everything made
    /// here takes part in Engine.Frame; y is always 0.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, 0, z);
        return made;
    }

    /// <summary>
    /// DeclaredOnly leaves out inherited public fields such as Component.gameObject, so Fill never
    /// replaces a behaviour's own GameObject.
    /// </summary>
    static FieldInfo[] Fields(Type owner) => owner.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

    /// <summary>
    /// Each declared GameObject, Text, Button or AudioSource field gets a new object named after
    /// the field, so Show and the tests can find it by name; fields of other types are left for
    /// Build to set.
    /// </summary>
    static void Fill(object owner)
    {
        foreach (var field in Fields(owner.GetType()))
        {
            if (field.FieldType == typeof(GameObject))
            {
                var made = Make(field.Name);
                made.SetActive(shownOn.Contains(field.Name));
                field.SetValue(owner, made);
            }
            if (field.FieldType == typeof(Text)) field.SetValue(owner, Make(field.Name).AddComponent<Text>());
            if (field.FieldType == typeof(Button)) field.SetValue(owner, Make(field.Name).AddComponent<Button>());
            if (field.FieldType == typeof(AudioSource)) field.SetValue(owner, Make(field.Name).AddComponent<AudioSource>());
        }
    }

    // The player stands on the half where z is negative; each side's 9 targets lie on the other half.
    static void Side(GameObject side, float toward)
    {
        // Target i lies at x = i % 3 * 3 - 3 and z = toward * (3 + i / 3 * 2), a 3 by 3 grid;
        // target 5 is (3, 0, 5) for the player and (3, 0, -5) for the opponent.
        side.AddComponent<Badminton>().forceLookAtDirections = Enumerable.Range(0, 9)
            .Select(i => Make(side.name + " target " + i, i % 3 * 3 - 3, toward * (3 + i / 3 * 2)).transform).ToArray();
        side.AddComponent<AnimationController>();
        side.AddComponent<Animator>();
    }

    /// <summary>
    /// Names the object after the type and gives its Renderer the given number of fresh materials;
    /// the clouds scroller gets four, and the test reads its material 3.
    /// </summary>
    static void Scroller<T>(int materials) where T : MonoBehaviour, new()
    {
        var scroller = Make(typeof(T).Name);
        scroller.AddComponent<Renderer>().materials = Enumerable.Range(0, materials).Select(i => new Material()).ToArray();
        scroller.AddComponent<T>();
    }

    public static GameManager Build()
    {
        // Drops every object of an earlier Build, since the tests build once per test; otherwise
        // those behaviours would keep running in Frame.
        Engine.objects.Clear();
        // Coroutine due times are measured on Time.time, and a paused game can leave timeScale at
        // 0, so both start over.
        Time.time = 0;
        Time.timeScale = 1;
        game = Make("GameManager").AddComponent<GameManager>();
        Fill(game);
        // Dialogs is a plain object, not a component, filled the same way as the manager.
        game.dialogs = new Dialogs();
        Fill(game.dialogs);
        game.positions = new System.Collections.Generic.List<Vector3>();
        game.opponentNames = Enumerable.Range(1, 9).Select(i => "Rival " + i).ToArray();
        game.opponentTextures = Enumerable.Range(1, 9).Select(i => new Texture { name = "face " + i }).ToArray();
        game.opponentMaterial = new Material();
        game.forceDirection = Make("forceDirection").transform;
        game.moveAbleObjects = new[] { game.player, game.opponent, game.ball };
        Side(game.player, 1);
        Side(game.opponent, -1);
        game.opponent.AddComponent<Opponent>();
        // The trigger handlers compare other.gameObject with the manager's ball, so the ball needs
        // its own Collider for reach and land.
        game.ball.AddComponent<Rigidbody>();
        game.ball.AddComponent<Collider>();
        game.cameraMain.AddComponent<CameraMove>();
        halves = new[] { "player", "opponent" }.Select(side =>
        {
            var half = Make(side + " half").AddComponent<CourtHalf>();
            half.side = side;
            return half;
        }).ToArray();
        var launcher = Make("launcher").AddComponent<LansatixScript>();
        launcher.cannonball = Make("cannonball");
        launcher.cannonball.AddComponent<Rigidbody>();
        launcher.myTarget = Make("launcher target", 10).transform;
        Scroller<UVScroller_bump>(1);
        Scroller<UVScroller_simple>(1);
        Scroller<UVScroller_clouds>(4);
        Scroller<UVScroller_water>(1);
        Scroller<UVScroller_waterfall>(1);
        // A zero-length frame runs Awake, then Start, then one Update on every behaviour without
        // moving Time.time, so Build returns a started scene.
        Engine.Frame(0);
        return game;
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Words after the second are passed as strings, unconverted, so their count has to match
        // the method's parameters.
        var argument = words.Skip(2).ToArray<object>();
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "click":
                // Case-sensitive lookup of a public instance method declared on GameManager
                // itself; a bare click looks up the empty name, which finds none.
                var method = typeof(GameManager).GetMethod(words.ElementAtOrDefault(1) ?? "", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                // Breaking out of the switch prints the unknown-command line below.
                if (method == null || method.GetParameters().Length != argument.Length) break;
                method.Invoke(game, argument);
                return;
            case "key" when words.Length == 2:
                // One 1/30 s frame with the key name lowercased, so "key Escape" matches
                // GetKeyDown(KeyCode.Escape).
                Engine.Frame(1 / 30f, words[1].ToLower());
                return;
            case "wait" when words.Length == 2 && float.TryParse(words[1], out var seconds):
                // Runs Math.Round(seconds * 30) frames of 1/30 s each, e.g. "wait 2" is 60 frames;
                // under timeScale 0 they pass no game time.
                for (int frame = 0; frame < Math.Round(seconds * 30); frame++) Engine.Frame(1 / 30f);
                return;
            case "reach":
                game.opponent.GetComponent<Opponent>().OnTriggerEnter(game.ball.GetComponent<Collider>());
                return;
            // Matches only when the second word is a half's side, player or opponent.
            case "land" when halves.Any(half => half.side == words.ElementAtOrDefault(1)):
                halves.First(half => half.side == words[1]).OnTriggerEnter(game.ball.GetComponent<Collider>());
                return;
            case "show":
                Show();
                return;
        }
        Console.WriteLine("unknown command or method: " + line);
    }

    static void Show()
    {
        var shown = Fields(typeof(GameManager)).Concat(Fields(typeof(Dialogs)))
            .Where(field => field.FieldType == typeof(GameObject) && !bodies.Contains(field.Name))
            .Select(field => (GameObject)field.GetValue(field.DeclaringType == typeof(Dialogs) ? game.dialogs : game));
        var player = game.player.GetComponent<Badminton>();
        var opponent = game.opponent.GetComponent<Badminton>();
        var ball = game.ball.GetComponent<Rigidbody>();
        Console.WriteLine("shown: " + string.Join(" ", shown.Where(o => o.activeSelf).Select(o => o.name)));
        Console.WriteLine($"score: player {game.playerScoreTxt.text}, opponent {game.opponentScoreTxt.text}");
        Console.WriteLine($"opponent: {game.opponentName.text}, texture {game.opponentMaterial.mainTexture?.name}, speed {opponent.speed}, speedRandomMax {game.speedRandomMax}");
        Console.WriteLine($"time scale {Time.timeScale}, volume {AudioListener.volume}, sound {PlayerPrefs.GetInt("sound")}, match {PlayerPrefs.GetInt("match")}");
        Console.WriteLine($"rackets button {game.racketsBtn.interactable}, costumes button {game.costumesBtn.interactable}");
        Console.WriteLine($"ball: position {game.ball.transform.position}, velocity {ball.velocity}, kinematic {ball.isKinematic}");
        Console.WriteLine($"player: position {game.player.transform.position}, turn {player.myTurn}; opponent: position {game.opponent.transform.position}, turn {opponent.myTurn}");
        Console.WriteLine("camera target: " + CameraMove.cameraMoveScript.target?.gameObject.name);
        foreach (var javelin in Engine.objects.Where(o => o.name == "cannonball(Clone)"))
        {
            Console.WriteLine("javelin: velocity " + javelin.GetComponent<Rigidbody>().velocity);
        }
        foreach (var scroller in Engine.objects.Where(o => o.name.StartsWith("UVScroller")))
        {
            var materials = scroller.GetComponent<Renderer>().materials;
            // Lists only textures whose offset is not zero; a name never set reads as zero in the
            // stub Material.
            Console.WriteLine(scroller.name + ": " + string.Join(", ", materials.SelectMany((material, i) =>
                new[] { "_MainTex", "_BumpMap", "_HeightTex", "_FoamTex" }.Select(texture => (texture, offset: material.GetTextureOffset(texture)))
                    .Where(t => t.offset.x != 0 || t.offset.y != 0).Select(t => $"material {i} {t.texture} {t.offset}"))));
        }
        Console.WriteLine("info:" + game.infoText.text);
    }
}
