// The host's part, standing in for the engine's player: it starts the game at Loading, reads one
// command a line from standard input, turns taps, presses, drags and keys into the engine's input,
// runs the frames and, for `show`, prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    private static GameObject pressed;
    private static GameObject over;

    /// <summary>Optional arguments: the screen's width and height in pixels.</summary>
    public static void Main(string[] args)
    {
        if (args.Length == 2)
        {
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        Engine.Frame();
    }

    /// <summary>Runs one command, then at least one frame.</summary>
    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Engine.Guard(() =>
        {
            switch (words[0])
            {
                case "tap":
                    Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    break;
                case "down":
                    Down(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "move":
                    Move(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "up":
                    Up();
                    break;
                case "key":
                    Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    Wait(float.Parse(words[1]));
                    return;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: tap PATH [N], down X Y, move X Y, up, key Escape, wait SECONDS, show");
                    break;
            }
            Engine.Frame();
        });
    }

    public static void Wait(float seconds)
    {
        // Time here is counted in frames at the target frame rate, or 60 when none is set, not by
        // the clock as in the engine's player.
        int frames = Math.Max(1, (int)Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60)));
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Taps the n-th active object at the path, counted in the order that `show` lists.</summary>
    public static void Tap(string path, int n = 1)
    {
        GameObject go = Engine.AllObjects().FindAll(o => o.activeInHierarchy && ("/" + PathOf(o)).EndsWith("/" + path.Trim('/'))).ElementAtOrDefault(n - 1);
        if (go == null)
        {
            Console.WriteLine("no active object " + n + " at " + path);
            return;
        }
        Tap(go);
    }

    /// <summary>
    /// This sends no pointer events and calls onClick straight away. An EventTrigger on the same
    /// object, which a click in Unity would also reach, gets nothing.
    /// </summary>
    public static void Tap(GameObject go)
    {
        EventSystem.current.currentSelectedGameObject = go;
        Button button = go.GetComponent<Button>();
        if (button != null && button.interactable && button.isActiveAndEnabled)
        {
            button.onClick.Invoke();
        }
    }

    public static void Down(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseButtonHeld = true;
        pressed = over = TriggerAt();
        if (pressed != null)
        {
            EventSystem.current.currentSelectedGameObject = pressed;
            Fire(pressed, EventTriggerType.PointerDown);
        }
    }

    /// <summary>
    /// Unity also sends PointerExit to the object the pointer leaves, and BeginDrag before the
    /// first Drag. Neither is sent here.
    /// </summary>
    public static void Move(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        GameObject now = TriggerAt();
        if (now != null && now != over)
        {
            Fire(now, EventTriggerType.PointerEnter);
        }
        over = now;
        if (pressed != null)
        {
            Fire(pressed, EventTriggerType.Drag);
        }
    }

    public static void Up()
    {
        Input.mouseButtonHeld = false;
        if (pressed != null)
        {
            Fire(pressed, EventTriggerType.PointerUp);
            if (TriggerAt() == pressed)
            {
                Fire(pressed, EventTriggerType.PointerClick);
            }
        }
        pressed = null;
    }

    private static void Fire(GameObject go, EventTriggerType type)
    {
        foreach (EventTrigger.Entry entry in go.GetComponent<EventTrigger>().triggers)
        {
            if (entry.eventID == type && go)
            {
                entry.callback.Invoke();
            }
        }
    }

    /// <summary>The topmost active object with an EventTrigger under the pointer, by its
    /// BoxCollider2D if it has one, else by its rect.</summary>
    private static GameObject TriggerAt()
    {
        // Only objects with an EventTrigger are found. A Button under the pointer is therefore not
        // clicked by down and up, as it would be in Unity.
        Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        GameObject top = null;
        foreach (GameObject go in Engine.AllObjects())
        {
            if (go.activeInHierarchy && go.GetComponent<EventTrigger>() != null)
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box != null ? box.OverlapPoint(point) : WorldRect(go).Contains(point))
                {
                    top = go;
                }
            }
        }
        return top;
    }

    private static Rect WorldRect(GameObject go)
    {
        var t = (RectTransform)go.transform;
        Vector3 scale = t.lossyScale;
        float w = Math.Abs(t.sizeDelta.x * scale.x);
        float h = Math.Abs(t.sizeDelta.y * scale.y);
        return new Rect(t.position.x - w / 2, t.position.y - h / 2, w, h);
    }

    /// <summary>The screen's stand-in: each active object of the scene and what it shows.</summary>
    public static void Show()
    {
        Console.WriteLine("[show] " + SceneManager.GetActiveScene().name);
        Vector3 origin = Camera.main.ScreenToWorldPoint(Vector3.zero);
        foreach (GameObject go in Engine.AllObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            var shows = new List<string>();
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled)
            {
                shows.Add("image " + (image.sprite != null ? image.sprite.name + " " : "") + image.color);
            }
            var rect = (RectTransform)go.transform;
            if (rect.offsetMin.x != 0 || rect.offsetMax.x != 0)
            {
                shows.Add($"inset {rect.offsetMin.x:0} left, {-rect.offsetMax.x:0} right");
            }
            RawImage raw = go.GetComponent<RawImage>();
            if (raw != null && raw.texture != null)
            {
                shows.Add("texture " + raw.texture.width + "x" + raw.texture.height);
            }
            LineRenderer line = go.GetComponent<LineRenderer>();
            if (line != null)
            {
                shows.Add("line of " + line.positionCount + " points to " + line.GetPosition(line.positionCount - 1) + ", " + line.startColor + ", width " + line.startWidth);
            }
            AudioSource source = go.GetComponent<AudioSource>();
            if (source != null && source.isPlaying)
            {
                shows.Add("sound " + source.clip.name + (source.loop ? " loop" : ""));
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                shows.Add(button.interactable ? "button" : "button disabled");
            }
            if (button != null || go.GetComponent<EventTrigger>() != null || go.GetComponent<BoxCollider2D>() != null)
            {
                Rect r = WorldRect(go);
                shows.Add($"input at ({r.x - origin.x:0}, {r.y - origin.y:0}) size {r.width:0}x{r.height:0}");
            }
            Console.WriteLine("  " + PathOf(go) + (shows.Count > 0 ? ": " + string.Join(", ", shows) : ""));
        }
    }

    private static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }
}
