using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: it launches the scene, turns typed commands into clicks, drags and key presses, runs
/// the frames and prints what the screen would show.
/// </summary>
public static class Player
{
    public const float Step = 0.02f;

    static void Main()
    {
        Launch();
        Console.WriteLine(Screen());
        // The end of the input quits as the command does, so the prefs are written once.
        while (Run(Console.ReadLine() ?? "quit"))
        {
            Console.WriteLine(Screen());
        }
    }

    public static void Launch()
    {
        Engine.Reset();
        Scene.Build();
        Engine.Frame(Step);
    }

    /// <summary>
    /// Runs one typed command and its frames; false once the program has ended.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                // By the end of the button's path: "Start", a level "7", a skin's "3/buy".
                GameObject target = GameObject.all.FirstOrDefault(g => g.activeInHierarchy && ("/" + Path(g)).EndsWith("/" + arg) && (g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null));
                if (target == null)
                {
                    Console.WriteLine("no button " + arg);
                    return true;
                }
                Toggle toggle = target.GetComponent<Toggle>();
                if (toggle != null)
                {
                    toggle.isOn = !toggle.isOn;
                    toggle.onValueChanged.Invoke(toggle.isOn);
                }
                else
                {
                    target.GetComponent<Button>().onClick.Invoke();
                }
                break;
            case "drag":
                Input.mouseX = float.Parse(arg, CultureInfo.InvariantCulture);
                Input.dragged = GameManager.game.Tube;
                break;
            case "escape":
                Input.key = KeyCode.Escape;
                break;
            case "wait":
                for (int i = 1; i < Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Step); i++)
                {
                    Engine.Frame(Step);
                }
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: click <button>, drag <mouse x>, escape, wait <seconds>, quit");
                return true;
        }
        Engine.Frame(Step);
        return !Application.quit;
    }

    static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
    }

    /// <summary>
    /// The active panels with their texts and [buttons], then the ball, the rings and what else is
    /// in the tube, each with its z and its angle around the tube's axis.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (Transform panel in Scene.canvas.transform)
        {
            if (panel.gameObject.activeSelf)
            {
                screen.AppendLine(panel.gameObject.name + ":" + Items(panel));
            }
        }
        GameManager game = GameManager.game;
        foreach (GameObject go in GameObject.all.Where(g => g.activeInHierarchy && g.transform.parent == null && g != game.Tube))
        {
            Renderer look = go.GetComponent<Renderer>();
            if (look != null || go.GetComponent<Collider>() != null)
            {
                screen.AppendLine(go.name + (look?.material == null ? "" : " " + look.material.name) + Place(go.transform));
            }
        }
        foreach (Transform ring in game.Helixes.transform)
        {
            Transform gap = ring.Cast<Transform>().FirstOrDefault(t => t.tag == "gap");
            screen.AppendLine(ring.gameObject.name + " z " + (int)Math.Round(ring.position.z) + (gap == null ? "" : " gap at " + Angle(gap) + "°"));
        }
        return screen.ToString().TrimEnd();
    }

    static string Place(Transform t)
    {
        return " z " + (int)Math.Round(t.position.z) + " at " + Angle(t) + "°";
    }

    static int Angle(Transform t)
    {
        Vector3 p = t.position, c = GameManager.game.center;
        return ((int)Math.Round(Math.Atan2(p.y - c.y, p.x - c.x) * 180 / Math.PI) + 360) % 360;
    }

    static string Items(Transform t)
    {
        GameObject go = t.gameObject;
        string items = "";
        if (!go.activeSelf)
        {
            return items;
        }
        if (go.GetComponent<Button>() != null)
        {
            items += " [" + go.name + "]";
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            items += " [" + go.name + (toggle.isOn ? " on]" : " off]");
        }
        TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
        if (text != null && text.text != "")
        {
            Color c = text.color;
            string hex = string.Concat(new[] { c.r, c.g, c.b }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
            items += " " + text.text + (hex == "FFFFFF" ? "" : "#" + hex);
        }
        foreach (Transform child in t)
        {
            items += Items(child);
        }
        return items;
    }
}
