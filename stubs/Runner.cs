// Stand-in for the engine's player and the phone's screen: runs the registered scenes on typed commands,
// one a line (show, press, touch, drag, pinch, key escape, wait, quit). See README.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace StandIn
{
    public static class Runner
    {
        /// <summary>Marks a start-made object as a prefab: outside the scene, no calls, not found, no physics.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        /// <summary>Loads scene 0, then runs the commands until quit or the end of the input.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            Engine.Load(0);
            Engine.Frame();
            string line;
            while ((line = input.ReadLine()) != null && Execute(line, output)) { }
        }

        /// <summary>Runs one typed command and the frames it takes; false for quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
            switch (w[0])
            {
                case "quit": return false;
                case "show": Show(output); break;
                case "press" when w.Length == 2:
                    Button b = Engine.objects.Where(o => o.Live && o.name == w[1]).Select(o => o.GetComponent<Button>()).FirstOrDefault(x => x != null);
                    if (b == null) output.WriteLine("no active button " + w[1]);
                    else if (b.interactable) b.onClick.Invoke();
                    Engine.Frame();
                    break;
                case "touch" when Numbers(n, 2):
                    Drag(new Vector2(n[0], n[1]), new Vector2(n[0], n[1]), 0);
                    break;
                case "drag" when Numbers(n, 4):
                    Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]), 10);
                    break;
                case "pinch" when Numbers(n, 1):
                    Pinch(n[0]);
                    break;
                case "key" when w.Length == 2 && w[1] == "escape":
                    Input.Feed(new Touch[0], KeyCode.Escape);
                    Engine.Frame();
                    break;
                case "wait" when Numbers(n, 1):
                    Engine.Wait(n[0]);
                    break;
                default:
                    output.WriteLine("unknown command: " + line);
                    break;
            }
            return true;
        }

        static bool Numbers(float[] n, int count) => n.Length == count && n.All(f => !float.IsNaN(f));

        static Touch Finger(Vector2 at, Vector2 delta, TouchPhase phase) =>
            new Touch { position = at, deltaPosition = delta, phase = phase };

        static void Drag(Vector2 from, Vector2 to, int moves)
        {
            Input.Feed(new[] { Finger(from, Vector2.zero, TouchPhase.Began) });
            Engine.Frame();
            for (int i = 1; i <= moves; i++)
            {
                Input.Feed(new[] { Finger(from + (to - from) * ((float)i / moves), (to - from) / moves, TouchPhase.Moved) });
                Engine.Frame();
            }
            Input.Feed(new[] { Finger(to, Vector2.zero, TouchPhase.Ended) });
            Engine.Frame();
        }

        static void Pinch(float d)
        {
            var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var side = new Vector2(200, 0);
            Input.Feed(new[] { Finger(center - side, Vector2.zero, TouchPhase.Began), Finger(center + side, Vector2.zero, TouchPhase.Began) });
            Engine.Frame();
            const int moves = 10;
            Vector2 step = new Vector2(d / 2 / moves, 0);
            for (int i = 1; i <= moves; i++)
            {
                Input.Feed(new[] { Finger(center - side - step * i, -step, TouchPhase.Moved), Finger(center + side + step * i, step, TouchPhase.Moved) });
                Engine.Frame();
            }
            Input.Feed(new[] { Finger(center - side - step * moves, Vector2.zero, TouchPhase.Ended), Finger(center + side + step * moves, Vector2.zero, TouchPhase.Ended) });
            Engine.Frame();
        }

        /// <summary>Prints the screen: active buttons, texts and text meshes, and images that have a sprite.</summary>
        public static void Show(TextWriter output)
        {
            Camera cam = Camera.main;
            foreach (GameObject o in Engine.objects.Where(o => o.Live).ToList())
            {
                string path = o.name;
                for (Transform p = o.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
                if (o.GetComponent<Button>() is Button b) output.WriteLine("button " + o.name + (b.interactable ? "" : " (can't be pressed)"));
                if (o.GetComponent<Text>() is Text t && !string.IsNullOrEmpty(t.text)) output.WriteLine("text " + path + ": " + t.text);
                if (o.GetComponent<TextMesh>() is TextMesh m && !string.IsNullOrEmpty(m.text))
                {
                    string at = "";
                    if (cam != null)
                    {
                        Vector3 s = cam.WorldToScreenPoint(o.transform.position);
                        at = $" at {s.x:0} {s.y:0}";
                    }
                    output.WriteLine("textmesh " + path + ": " + m.text + at);
                }
                if (o.GetComponent<Image>() is Image i && i.sprite != null) output.WriteLine("image " + path + ": " + i.sprite.name);
            }
        }
    }
}
