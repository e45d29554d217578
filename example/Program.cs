// The host's part of the Unity player: builds the one scene that holds both games, as Unity's scene
// loader would, with every field that the scripts read wired to an object; then runs frames through
// the stand-in's loop and plays typed commands, printing what the screen shows after each.
// Commands: tap NAME, swipe left|right [INCHES], wait SECONDS. Options: --prefs FILE, --seed N.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AMAnalytics;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Maps each name that a tap command takes to its button and the action a tap runs. Tappable
    /// fills it, and the action is null for Tutor, ClassicLeft and ClassicRight, so tapping those
    /// only passes a frame.
    /// </summary>
    private static readonly Dictionary<string, (Button button, Action action)> _buttons = new Dictionary<string, (Button, Action)>();
    private static GameObject _player;
    private static GameObject _classicPlayer;
    private static Image _soundIcon;
    private static Image[] _hints;

    public static void Main(string[] args)
    {
        // Parsing and printing use the invariant culture, so "wait 1.5" and "swipe left 0.5" parse
        // with a dot and times print as 1.50, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Set before anything reads a preference, because the stub loads the file once, on first
        // access, and keeps those values.
        PlayerPrefs.FilePath = Option(args, "--prefs") ?? "playerprefs.txt";
        // With a seed, Random.Range gives the same sequence on each run with that N. The seed is
        // parsed outside the command loop's catch, so a bad value ends the program with an
        // exception.
        if (Option(args, "--seed") is string seed)
        {
            UnityEngine.Random.InitState(int.Parse(seed));
        }
        // Every field is wired before StartScene sends Awake. The first Step then runs Start and a
        // first Update, so the first printout already shows one frame, at 0.02 s.
        BuildScene();
        FrameLoop.StartScene();
        FrameLoop.Step();
        Print();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines beginning with # are skipped without a frame or a printout.
            if (words.Length == 0 || words[0].StartsWith('#'))
            {
                continue;
            }
            Console.WriteLine("> " + string.Join(' ', words));
            try
            {
                switch (words[0])
                {
                    case "tap":
                        Tap(words[1]);
                        break;
                    case "swipe":
                        // left gives -1 and right gives 1; any other word throws FormatException
                        // through the throw expression. The distance defaults to 1 inch.
                        Swipe(words[1] == "left" ? -1 : words[1] == "right" ? 1 : throw new FormatException(),
                            words.Length > 2 ? float.Parse(words[2]) : 1);
                        break;
                    case "wait":
                        // Seconds become whole frames at the fixed step: wait 0.5 gives 0.5 /
                        // (1/60) = 30 frames, and wait 0.005 gives 0.3, which rounds to 0, so no
                        // frame runs.
                        Frames((int)Math.Round(float.Parse(words[1]) / Time.deltaTime));
                        break;
                    default:
                        throw new FormatException();
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("commands: tap NAME, swipe left|right [INCHES], wait SECONDS");
                continue;
            }
            Print();
        }
    }

    /// <summary>
    /// Returns the word after the named flag, or null when the flag is absent or is the last word.
    /// </summary>
    private static string Option(string[] args, string name)
    {
        int at = Array.IndexOf(args, name);
        return at >= 0 && at + 1 < args.Length ? args[at + 1] : null;
    }

    private static void BuildScene()
    {
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        // Its Awake, at StartScene, sets EventManager.Instance.
        new GameObject("EventManager").AddComponent<EventManager>();

        // The three lanes sit at x -300, 0 and 300, the values Lane matches. Spawns are 900 units
        // above them at y 600, and the end points are at y -600.
        var left = Place("Left lane", -300, -300);
        var centre = Place("Centre lane", 0, -300);
        var right = Place("Right lane", 300, -300);
        var spawns = new[] { Place("Left spawn", -300, 600), Place("Centre spawn", 0, 600), Place("Right spawn", 300, 600) };
        var ends = new[] { Place("Left end", -300, -600), Place("Centre end", 0, -600), Place("Right end", 300, -600) };
        var widget = new GameObject("Obstacles");
        // The three prefabs, one per lane flag, are shared by both games.
        var obstacles = new[] { Obstacle("left"), Obstacle("centre"), Obstacle("right") };

        // The main game.
        _player = Place("Player", 0, -300).gameObject;
        _player.tag = "Player";
        var playerSprites = new[] { new Sprite { name = "playing" }, new Sprite { name = "waiting" } };
        var playerImage = _player.AddComponent<Image>();
        playerImage.sprite = playerSprites[1];
        // FrameLoop.Triggers skips disabled colliders, so the player's sphere causes no
        // OnTriggerEnter while it stays disabled.
        _player.AddComponent<SphereCollider>().enabled = false;
        _player.AddComponent<AutoFitCollider>();
        var controller = _player.AddComponent<PlayerController>();

        var mover = new GameObject("NormalMovePlayer").AddComponent<NormalMovePlayer>();
        mover.MoveSpeed = 5;
        // The lane order here is left, centre, right; the classic game gets the same points centre
        // first.
        mover.PositionToMove = new[] { left, centre, right };

        var effects = new GameObject("Effects").AddComponent<Effects>();
        var share = new GameObject("Share").AddComponent<ShareSceneController>();
        effects.PlayerImage = playerImage;
        // The Play button is on the player object itself, so Visible judges it by the player's
        // position and the alpha of the player's Image.
        effects.PlayerButton = Tappable("Play", _player.AddComponent<Button>(), controller.StartGame);
        effects.PlayerSprites = playerSprites;
        effects.GameCenterButton = Button("Leaderboard", 0, 800, effects.OpenLeaderboard);
        effects.TutorAndShare = new[] { Button("Tutor", -350, -700, null), Button("Share", 350, -700, share.Share) };
        // Each corner button has an on-screen place at x ±350 and an away spot at x ±900. The away
        // spot is past the canvas edge of 540, so there Visible counts the button as off the
        // screen.
        effects._left = Place("Tutor place", -350, -700);
        effects._right = Place("Share place", 350, -700);
        effects._leftOver = Place("Tutor away", -900, -700);
        effects._rightOver = Place("Share away", 900, -700);
        // These texts start disabled, and Print lists only enabled texts on active objects.
        effects.TextScore = Text("Score", 0, 700, false);
        effects.TextBestScore = Text("Best score", 0, 100, false);
        effects.TextLoseScore = Text("Lose score", 0, -100, false);
        effects.TextBestScoreCanvas = Text("Best score canvas", 0, 900, true);
        effects.Blast = Place("blast", 0, -300).gameObject.AddComponent<ParticleSystem>();
        effects.Trail = Place("trail", 0, -300).gameObject.AddComponent<ParticleSystem>();
        effects.blastSound = new AudioClip { name = "blast" };
        effects.TimeShowButtons = 1;

        var spawner = new GameObject("NewSpawnObstacles").AddComponent<NewSpawnObstacles>();
        spawner.WidgetSpawn = widget;
        spawner.Spawns = spawns;
        spawner.EndSpawns = ends;
        spawner.Obstacles = obstacles;

        var tutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
        tutorial.SpeedAlpha = 1;
        _hints = new[] { Place("swipe left", 0, 0).gameObject.AddComponent<Image>(), Place("swipe right", 0, 0).gameObject.AddComponent<Image>() };
        tutorial.SwipeImages = _hints;

        var sounds = new GameObject("SoundsControl").AddComponent<SoundsControl>();
        sounds.SpeedRotate = 2;
        sounds.SoundSprites = new[] { new Sprite { name = "sound on" }, new Sprite { name = "sound off" } };
        // The Sound button's own Image is the icon whose sprite Print reports.
        _soundIcon = sounds.SoundImage = Button("Sound", -400, 850, sounds.SoundOnOff).GetComponent<Image>();
        Button("Music", 400, 850, sounds.MusicOnOff);

        // The classic game, in the same lanes.
        _classicPlayer = Place("Classic player", 0, -300).gameObject;
        var classicSprites = new[] { new Sprite { name = "classic playing" }, new Sprite { name = "classic waiting" } };
        _classicPlayer.AddComponent<Image>().sprite = classicSprites[0];
        _classicPlayer.AddComponent<BoxCollider>();
        _classicPlayer.AddComponent<AutoFitCollider>();
        var movePlayer = _classicPlayer.AddComponent<MovePlayer>();
        movePlayer.buttonPlayer = Tappable("Restart", _classicPlayer.AddComponent<Button>(), movePlayer.Restart);
        movePlayer.buttonPlayer.interactable = false;
        movePlayer.playerSprites = classicSprites;
        movePlayer.positionToMove = new[] { centre, left, right };
        // Parented to the classic player, so this text shows only while that player is active in
        // the hierarchy.
        Text("Classic score", 0, 700, true).transform.SetParent(_classicPlayer.transform);
        movePlayer.bestScoreText = Text("Classic best score", 0, 100, true);
        movePlayer.loseScore = Text("Classic lose score", 0, -100, true);
        movePlayer.bestScoreText.gameObject.SetActive(false);
        movePlayer.loseScore.gameObject.SetActive(false);
        // Inactive, so StartScene does not wake the classic player or its children: Wake returns
        // for inactive objects.
        _classicPlayer.SetActive(false);

        var logic = new GameObject("LogicStart").AddComponent<LogicStart>();
        logic.player = _classicPlayer;
        logic.speed = 2;
        logic.Blast = Place("classic blast", 0, -300).gameObject.AddComponent<ParticleSystem>();
        logic.Buttons = new[]
        {
            Button("Start", 0, 0, logic.StartGame).gameObject,
            Button("ClassicLeft", -350, -800, null).gameObject,
            Button("ClassicRight", 350, -800, null).gameObject
        };
        logic.left = Place("ClassicLeft place", -350, -800);
        logic.right = Place("ClassicRight place", 350, -800);
        logic.leftOver = Place("ClassicLeft away", -900, -800);
        logic.rightOver = Place("ClassicRight away", 900, -800);

        var classicSpawner = new GameObject("SpawnObstacles").AddComponent<SpawnObstacles>();
        classicSpawner.spawnWidget = widget;
        // The prefabs and spawn points are reordered centre, left, right, to match the classic
        // positionToMove order.
        classicSpawner.obstacles = new[] { obstacles[1], obstacles[0], obstacles[2] };
        classicSpawner.spawns = new[] { spawns[1], spawns[0], spawns[2] };
    }

    /// <summary>
    /// Helper objects are placed in world units, with the 1080 x 1920 canvas centred on 0, and are
    /// 100 x 100 by default. The cast takes the new transform to be a RectTransform.
    /// </summary>
    private static RectTransform Place(string name, float x, float y, float width = 100, float height = 100)
    {
        var rect = (RectTransform)new GameObject(name).transform;
        rect.position = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    private static Text Text(string name, float x, float y, bool enabled)
    {
        var text = Place(name, x, y).gameObject.AddComponent<Text>();
        text.enabled = enabled;
        return text;
    }

    /// <summary>
    /// The Image added here gives Visible an alpha to check and gives the Sound button its icon.
    /// </summary>
    private static Button Button(string name, float x, float y, Action action)
    {
        var gameObject = Place(name, x, y).gameObject;
        gameObject.AddComponent<Image>();
        return Tappable(name, gameObject.AddComponent<Button>(), action);
    }

    private static Button Tappable(string name, Button button, Action action)
    {
        _buttons[name] = (button, action);
        return button;
    }

    /// <summary>A prefab: its lane flag is set here, since MoveObstacle.Awake reads it before the spawner sets it.</summary>
    private static GameObject Obstacle(string lane)
    {
        var obstacle = Place("Obstacle", 0, 0, 200, 100).gameObject;
        obstacle.tag = "Obstacle";
        obstacle.AddComponent<Image>();
        obstacle.AddComponent<BoxCollider>().size = new Vector3(200, 100, 1);
        var move = obstacle.AddComponent<MoveObstacle>();
        move.left = lane == "left";
        move.centre = lane == "centre";
        move.right = lane == "right";
        // Taken out of the scene, so the prefab itself never runs, collides or appears in Print.
        FrameLoop.KeepAsPrefab(obstacle);
        return obstacle;
    }

    private static void Tap(string name)
    {
        if (!_buttons.TryGetValue(name, out var entry))
        {
            Console.WriteLine("no button " + name + "; buttons: " + string.Join(", ", _buttons.Keys));
        }
        else if (!Visible(entry.button))
        {
            Console.WriteLine(name + " is not on the screen, nothing happens");
        }
        else if (!entry.button.interactable)
        {
            Console.WriteLine(name + " is not interactable, nothing happens");
        }
        else
        {
            entry.action?.Invoke();
        }
        // One frame passes whatever the outcome, so even a refused tap advances time by 1/60 s.
        Frames(1);
    }

    /// <summary>A touch that begins, moves and ends the given inches away, one frame each.</summary>
    private static void Swipe(int direction, float inches)
    {
        // The touch starts at the screen centre (540, 960) and ends inches × dpi away. With the
        // stub's 400 dpi, swipe right 1 ends at x 940 and swipe left 0.5 ends at x 340.
        var start = new Vector2(540, 960);
        var end = new Vector2(540 + direction * inches * Screen.dpi, 960);
        foreach (var (phase, position) in new[] { (TouchPhase.Began, start), (TouchPhase.Moved, end), (TouchPhase.Ended, end) })
        {
            Input.touches = new[] { new Touch { phase = phase, position = position } };
            Frames(1);
        }
        Input.touches = new Touch[0];
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            FrameLoop.Step();
        }
    }

    /// <summary>Active, within the 1080 x 1920 canvas and not faded out.</summary>
    private static bool Visible(Component component)
    {
        // Positions are checked against the canvas half-sizes, 540 and 960. An object without an
        // Image is judged on position and activity alone, and an alpha of 0.5 or less counts as
        // faded out.
        var position = component.transform.position;
        var image = component.GetComponent<Image>();
        return component.gameObject.activeInHierarchy && Math.Abs(position.x) <= 540 && Math.Abs(position.y) <= 960
            && (image == null || image.color.a > 0.5f);
    }

    private static string Lane(float x)
    {
        // A lane matches within 1 unit: x -299.5 reads left, while an object at x -150, mid-move,
        // reads between lanes.
        return Math.Abs(x + 300) < 1 ? "left" : Math.Abs(x) < 1 ? "centre" : Math.Abs(x - 300) < 1 ? "right" : "between lanes";
    }

    private static void Print()
    {
        Console.WriteLine("-- " + Time.time.ToString("0.00") + " s");
        // Texts print in scene order, with each line break shown as a backslash and n so the text
        // stays on one line.
        foreach (var text in FrameLoop.Scene.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.enabled && t.gameObject.activeInHierarchy))
        {
            Console.WriteLine("text " + text.name + ": " + text.text.Replace("\n", "\\n"));
        }
        foreach (var player in new[] { _player, _classicPlayer }.Where(p => p.activeInHierarchy))
        {
            var transform = player.transform;
            Console.WriteLine(player.name.ToLowerInvariant() + ": x " + transform.position.x.ToString("0") + " y " + transform.position.y.ToString("0")
                + " lane " + Lane(transform.position.x) + " turn " + Math.Round(transform.localEulerAngles.y) % 360
                + " sprite " + player.GetComponent<Image>().sprite.name);
        }
        foreach (var obstacle in FrameLoop.Scene.Where(o => o.tag == "Obstacle" && o.activeInHierarchy))
        {
            Console.WriteLine("obstacle " + Lane(obstacle.transform.position.x) + " y " + obstacle.transform.position.y.ToString("0"));
        }
        Console.WriteLine("buttons: " + string.Join(", ", _buttons.Where(b => Visible(b.Value.button))
            .Select(b => b.Key + (b.Value.button.interactable ? "" : " (not interactable)"))));
        Console.WriteLine("sound icon: " + _soundIcon.sprite.name + ", volume " + AudioListener.volume);
        foreach (var hint in _hints.Where(h => h.color.a > 0.5f))
        {
            Console.WriteLine("hint: " + hint.name);
        }
    }
}
