// Plays Unity's part: builds the scene that the scripts expect, runs the frames and feeds the input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    // The scene that the scripts look up by name and tag; the Player prefab and the materials in Resources.
    public static void BuildScene()
    {
        // Clears the previous build, so calling this again, as GameTests does for each case,
        // starts from an empty scene.
        Engine.Reset();
        new GameObject("Main Camera", typeof(Camera), typeof(CameraScript), typeof(CameraShake)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
        new GameObject("Cursor", typeof(CursorScript));
        // A 60 by 1 box at y -0.5 spans x from -30 to 30 with its top at y 0, and with no
        // Rigidbody2D it never moves.
        var ground = new GameObject("Ground", typeof(BoxCollider2D)) { tag = "Obstacle" };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.GetComponent<BoxCollider2D>().size = new Vector2(60, 1);
        // Register takes this template out of the scene, so only its clones play, and they share
        // the sparks and gibs prefabs set on it below.
        var player = new GameObject("Player", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Renderer), typeof(AudioSource), typeof(PlayerMovement), typeof(PlayerScoring)) { tag = "Player" };
        var scoring = player.GetComponent<PlayerScoring>();
        Resources.Register("Player", player);
        Resources.Register("Sparks", scoring.sparksPrefab = new GameObject("Sparks", typeof(ParticleSystem), typeof(Sparks)));
        Resources.Register("Gibs", scoring.gibsPrefab = new GameObject("Gibs", typeof(ParticleSystem), typeof(Gibs)));
        // x = 4i - 6 puts Blue at -6, Red at -2, Green at 2 and Yellow at 6, and y 0.5 rests each
        // 1-unit box on the ground.
        foreach (var (color, i) in new[] { "Blue", "Red", "Green", "Yellow" }.Select((c, i) => (c, i)))
        {
            new GameObject(color + " Triangle", typeof(RespawnScript));
            var made = (GameObject)Object.Instantiate(player, new Vector3(4 * i - 6, 0.5f, 0), Quaternion.identity);
            // Instantiate names the copy Player(Clone), and the colour name is what
            // GameObject.Find looks for.
            made.name = color;
            // Registered under the colour, so Resources.Load of that colour returns this
            // renderer's own material.
            Resources.Register(color, made.GetComponent<Renderer>().material = new Material());
        }
    }

    public static void Main()
    {
        BuildScene();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "")
                continue;
            Play(line);
            Console.WriteLine($"time {Time.time:F2}");
            foreach (var g in Object.FindObjectsOfType<GameObject>())
            {
                var body = g.GetComponent<Rigidbody2D>();
                var particles = g.GetComponent<ParticleSystem>();
                Console.WriteLine($"{g.name} {g.transform.position}" + (body ? $" velocity {(Vector3)body.velocity}" : "") + (particles ? $" rate {particles.emissionRate:F0}" : ""));
            }
        }
    }

    // A line: FRAMES [Axis=value ...] [Button ...] [mouse=X,Y]; the axes held for those frames, the others at 0, the buttons down on the first.
    public static void Play(string line)
    {
        // Parses and prints numbers with a dot, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Input.axes.Clear();
        // Splitting on = and , turns mouse=520,360 into three parts, Horizontal4=1 into two and
        // Jump4 into one; the mouse stays where the last line set it.
        foreach (var word in words.Skip(1).Select(w => w.Split('=', ',')))
        {
            if (word[0] == "mouse")
                Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
            else if (word.Length > 1)
                Input.axes[word[0]] = float.Parse(word[1]);
            else
                Input.buttonsDown.Add(word[0]);
        }
        // The first word must be an integer, or int.Parse throws; frames after Application.Quit
        // are skipped.
        for (int frame = int.Parse(words[0]); frame > 0 && !Application.hasQuit; frame--)
            Engine.Frame();
    }
}
