// Plays the Unity engine's part for the game: builds its two scenes in code, runs frames from taps
// read on standard input ("tap X Y", "wait S") and prints each frame as text. It draws nothing.
using System;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Example
{
    // A phone held upright; registers both scenes, loads the menu and runs the first frame
    public static void Boot()
    {
        // A 1080 by 1920 screen puts its centre, screen pixel (540, 960), at world (0, 0), which
        // the tests' tap points rely on.
        Screen.width = 1080;
        Screen.height = 1920;
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("GameScene", GameScene);
        SceneManager.LoadScene("Menu");
        // LoadScene only marks the menu as pending; this frame builds it, so a Print right after
        // Boot already shows the menu.
        Engine.Frame();
    }

    static void Menu()
    {
        NewCamera();
        var points = NewText("PointsText");
        new GameObject("ShopManager").AddComponent<ShopManagerScript>().PointsText = points;
        var button = new GameObject("PlayButton");
        // The size is also the tap area: 400 by 200 around world (0, 0) covers screen x 340 to 740
        // and y 860 to 1060.
        button.AddComponent<SpriteRenderer>().size = new Vector2(400, 200);
        button.AddComponent<UIHandler>();
    }

    static void GameScene()
    {
        var cam = NewCamera();
        var quote = NewText("QuoteText");
        var speed = NewText("SpeedText");
        var level = NewText("LevelText");
        var manager = new GameObject("GameManager").AddComponent<GameManagerScript>();
        var grid = new GameObject("Grid").AddComponent<GridManagerScript>();

        // The square template is kept out of the running scene, as a prefab asset is
        var square = new GameObject("Square", false);
        var script = square.AddComponent<SquareScript>();
        // sr and rb point at the template's own components; Instantiate repoints them at each
        // clone's own.
        script.sr = square.AddComponent<SpriteRenderer>();
        square.AddComponent<Collider2D>();
        script.rb = square.AddComponent<Rigidbody2D>();

        grid.squareItemPrefab = square;
        manager.gridManager = grid;
        manager.cam = cam;
        manager.quoteTextPrefab = quote;
        manager.speedTextPrefab = speed;
        manager.levelTextPrefab = level;
    }

    static Camera NewCamera()
    {
        var cam = new GameObject("Main Camera").AddComponent<Camera>();
        cam.backgroundColor = Color.white;
        return cam;
    }

    static GameObject NewText(string name)
    {
        var text = new GameObject(name);
        text.AddComponent<TextMeshPro>().color = Color.black;
        return text;
    }

    // A frame with a tap at screen pixel (x, y), origin at the bottom left, then one as the finger lifts
    public static void Tap(float x, float y)
    {
        Engine.Frame(new Vector2(x, y));
        // The second frame lets a scene loaded by the tap replace the running one before the next
        // Print.
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // 60 frames per game second, rounded: 1.5 gives 90 frames, while 0 or a negative wait
        // gives none.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame();
        }
    }

    // The scene, then each text and sprite of the running scene, sprites at their centre in screen pixels
    public static string Print()
    {
        var frame = new StringBuilder($"scene {Engine.scene} background {Rgb(Camera.main.backgroundColor)}\n");
        foreach (var o in Engine.objects)
        {
            var text = o.GetComponent<TextMeshPro>();
            if (text != null)
            {
                frame.Append($"text {o.name} \"{text.text}\" {Rgb(text.color)}\n");
            }
            var sprite = o.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                var p = o.transform.position;
                int x = (int)Math.Round(p.x + Screen.width / 2f), y = (int)Math.Round(p.y + Screen.height / 2f);
                frame.Append($"sprite {o.name} {x} {y} {(sprite.enabled ? "shown" : "hidden")} {Rgb(sprite.color)}\n");
            }
        }
        return frame.Append('\n').ToString();
    }

    static string Rgb(Color c) => string.Format(CultureInfo.InvariantCulture, "{0:F2},{1:F2},{2:F2}", c.r, c.g, c.b);

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static void Main()
    {
        Boot();
        Console.Write(Print());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x = 0, y = 0;
            if (words.Length == 3 && words[0] == "tap" && Number(words[1], out x) && Number(words[2], out y))
            {
                Tap(x, y);
            }
            else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out x))
            {
                Wait(x);
            }
            else
            {
                // A line that is not a well-formed tap or wait runs no frame and prints nothing.
                continue;
            }
            Console.Write(Print());
        }
    }
}
