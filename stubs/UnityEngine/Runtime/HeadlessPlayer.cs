// Stand-in for the Unity engine (headless): HeadlessPlayer, the frame loop and the command loop (wait/show/click/drag/key/quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class HeadlessPlayer
    {
        public static List<Exception> exceptions = new List<Exception>();

        // Updaters of the tween stand-ins, run once a frame after LateUpdate.
        public static List<Action> tweens = new List<Action>();

        // The command loop exits the process on quit; tests may turn this off.
        public static bool exitOnQuit = true;

        public static void Frame()
        {
            WWW.AwaitPending();
            Time.Advance();
            Input.down.Clear();
            Input.down.UnionWith(Input.pending);
            Input.pending.Clear();

            Engine.phase = Engine.Updating;
            foreach (Component c in Engine.components.ToArray())
            {
                if (c.live && !c.started && !c.destroyed)
                {
                    c.started = true;
                    Engine.Send(c, "Start");
                }
            }
            // Only Start, Update and LateUpdate reach behaviours in this loop. Unity's player loop
            // also sends FixedUpdate and OnGUI, and no frame here sends either.
            ForLive("Update");
            Engine.RunInvokes();
            Engine.phase = Engine.Coroutines;
            Engine.RunCoroutines();
            Engine.phase = Engine.Late;
            ForLive("LateUpdate");
            foreach (Action tween in tweens.ToArray())
            {
                try
                {
                    tween();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
            Engine.phase = Engine.EndOfFrame;
            Engine.RunCoroutines();
            Engine.RunDestroys(false);
            Engine.phase = Engine.Outside;
            Engine.components.RemoveAll(c => c.destroyed);
            Input.down.Clear();
        }

        private static void ForLive(string message)
        {
            foreach (Component c in Engine.components.ToArray())
            {
                if (c.live && c.started && !c.destroyed) Engine.Send(c, message);
            }
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.FrameSeconds - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        // Stand-in extra: sends a message (e.g. OnApplicationPause, true) to every behaviour of the active objects.
        public static void SendToAll(string message, params object[] args)
        {
            foreach (Component c in Engine.components.ToArray())
            {
                if (c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) Engine.Send(c, message, args);
            }
        }

        // Stand-in extra: the app goes to the background (true) or comes back (false).
        public static void Pause(bool paused)
        {
            SendToAll("OnApplicationFocus", !paused);
            SendToAll("OnApplicationPause", paused);
        }

        public static void Reset()
        {
            Engine.DestroyAll();
            PlayerPrefs.Clear();
            Resources.Clear();
            Time.Reset();
            Input.pending.Clear();
            Input.down.Clear();
            Input.mousePosition = Vector3.zero;
            SceneManager.Reset();
            Application.quitRequested = false;
            lock (exceptions) exceptions.Clear();
        }

        public static GameObject Find(string pathOrName) => Engine.FindActive(pathOrName);

        public static void Key(KeyCode k) => Input.pending.Add(k);

        public static bool Click(string pathOrName)
        {
            GameObject go = Find(pathOrName);
            if (go == null)
            {
                Console.Error.WriteLine("click: no active object " + pathOrName);
                return false;
            }
            Input.mousePosition = go.transform.position;
            try
            {
                for (Transform t = go.transform; t != null; t = t.parentRaw)
                {
                    GameObject g = t.gameObject;
                    Button button = Usable<Button>(g);
                    if (button != null)
                    {
                        if (!button.interactable) return false;
                        button.onClick.Invoke();
                        return true;
                    }
                    Toggle toggle = Usable<Toggle>(g);
                    if (toggle != null)
                    {
                        toggle.isOn = !toggle.isOn;
                        return true;
                    }
                    PointerEventData data = new PointerEventData { position = go.transform.position, pointerEnter = go, pointerPress = g };
                    if (Execute<IPointerClickHandler>(g, h => h.OnPointerClick(data))) return true;
                }
            }
            catch (Exception e)
            {
                Engine.Report(e);
                return true;
            }
            Console.Error.WriteLine("click: nothing to click on " + pathOrName);
            return false;
        }

        public static void Drag(params string[] pathsOrNames)
        {
            var path = new List<GameObject>();
            foreach (string p in pathsOrNames)
            {
                GameObject g = Find(p);
                if (g == null) Console.Error.WriteLine("drag: no active object " + p);
                else path.Add(g);
            }
            if (path.Count == 0) return;
            PointerEventData data = new PointerEventData();
            GameObject first = path[0];
            Move(data, first);
            ExecuteUp<IPointerEnterHandler>(first, h => h.OnPointerEnter(data));
            data.pointerPress = ExecuteUp<IPointerDownHandler>(first, h => h.OnPointerDown(data));
            ExecuteUp<IBeginDragHandler>(first, h => h.OnBeginDrag(data));
            for (int i = 1; i < path.Count; i++)
            {
                GameObject prev = path[i - 1], next = path[i];
                ExecuteUp<IPointerExitHandler>(prev, h => h.OnPointerExit(data));
                Move(data, next);
                ExecuteUp<IPointerEnterHandler>(next, h => h.OnPointerEnter(data));
                ExecuteUp<IDragHandler>(next, h => h.OnDrag(data));
            }
            GameObject last = path[path.Count - 1];
            ExecuteUp<IPointerUpHandler>(last, h => h.OnPointerUp(data));
            ExecuteUp<IEndDragHandler>(last, h => h.OnEndDrag(data));
            ExecuteUp<IPointerExitHandler>(last, h => h.OnPointerExit(data));
        }

        private static void Move(PointerEventData data, GameObject g)
        {
            Vector2 pos = g.transform.position;
            data.delta = pos - data.position;
            data.position = pos;
            data.pointerEnter = g;
            Input.mousePosition = g.transform.position;
        }

        private static T Usable<T>(GameObject g) where T : Behaviour
        {
            T c = g.GetComponent<T>();
            return c != null && c.isActiveAndEnabled ? c : null;
        }

        // Sends to the handlers on g itself; true when there was one.
        private static bool Execute<T>(GameObject g, Action<T> send)
        {
            bool any = false;
            foreach (Component c in g.comps.ToArray())
            {
                if (!(c is T h) || c.destroyed || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                any = true;
                try
                {
                    send(h);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
            return any;
        }

        // Sends to the handlers of the nearest object from g up to its root that has one; returns that object.
        private static GameObject ExecuteUp<T>(GameObject g, Action<T> send)
        {
            for (Transform t = g.transform; t != null; t = t.parentRaw)
            {
                if (Execute(t.gameObject, send)) return t.gameObject;
            }
            return null;
        }

        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (g.transform.parentRaw == null) ShowTree(g, sb);
            }
            return sb.ToString();
        }

        private static void ShowTree(GameObject g, StringBuilder sb)
        {
            // An object scaled to nothing is not on the screen, nor is anything under it.
            if (g.destroyed || !g.activeInHierarchy || g.transform.localScale.x == 0f || g.transform.localScale.y == 0f) return;
            CultureInfo inv = CultureInfo.InvariantCulture;
            var parts = new List<string>();
            Text text = Usable<Text>(g);
            if (text != null && !string.IsNullOrEmpty(text.text)) parts.Add("text=\"" + Escape(text.text) + "\"");
            TextMeshProUGUI tmp = Usable<TextMeshProUGUI>(g);
            if (tmp != null && !string.IsNullOrEmpty(tmp.text)) parts.Add("text=\"" + Escape(tmp.text) + "\"");
            if (Usable<Button>(g) != null) parts.Add("[button]");
            Toggle toggle = Usable<Toggle>(g);
            if (toggle != null) parts.Add(toggle.isOn ? "[toggle on]" : "[toggle off]");
            Slider slider = Usable<Slider>(g);
            if (slider != null)
            {
                float range = slider.maxValue - slider.minValue;
                parts.Add("fill=" + (range == 0f ? 0f : (slider.value - slider.minValue) / range).ToString("0.00", inv));
            }
            Image image = Usable<Image>(g);
            if (image != null && image.type == Image.Type.Filled) parts.Add("fill=" + image.fillAmount.ToString("0.00", inv));
            if (parts.Count > 0) sb.Append(Engine.PathOf(g)).Append(' ').Append(string.Join(" ", parts)).Append('\n');
            foreach (Transform t in g.transform.children.ToArray()) ShowTree(t.gameObject, sb);
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "");

        // The command loop of the example: one command a line, then one frame.
        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                List<string> words = Split(line);
                if (words.Count == 0 || words[0].StartsWith("#")) continue;
                string cmd = words[0].ToLowerInvariant();
                string rest = string.Join(" ", words.GetRange(1, words.Count - 1));
                switch (cmd)
                {
                    case "wait":
                        if (words.Count > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Wait(s);
                        else Console.Error.WriteLine("wait: seconds expected");
                        break;
                    case "show":
                        Console.Out.Write(Show());
                        Console.Out.Flush();
                        break;
                    case "click":
                        Click(rest);
                        break;
                    case "drag":
                        Drag(words.GetRange(1, words.Count - 1).ToArray());
                        break;
                    case "key":
                        if (Enum.TryParse(rest, true, out KeyCode k)) Key(k);
                        else Console.Error.WriteLine("key: unknown key " + rest);
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        Console.Error.WriteLine("unknown command: " + line.Trim());
                        break;
                }
                if (!Application.quitRequested) Frame();
                if (Application.quitRequested)
                {
                    Console.Out.Flush();
                    if (exitOnQuit) Environment.Exit(0);
                    return;
                }
            }
        }

        private static List<string> Split(string line)
        {
            var words = new List<string>();
            foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|\\S+")) words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Value);
            return words;
        }
    }
}
