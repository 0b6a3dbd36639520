// Stand-in of the Unity engine: the player loop and its console, standing in for the editor's Play button,
// keyboard, mouse and Inspector.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>Stand-in only: runs the game. Console lines:
    /// hold KEY | release KEY | press KEY [FRAMES] | button NAME | click OBJECT | hover OBJECT | unhover OBJECT |
    /// send OBJECT METHOD [ARG] | set OBJECT COMPONENT FIELD VALUE | show OBJECT | wait N | quit.
    /// Names with spaces are quoted; blank lines and lines starting with # are skipped.</summary>
    public static class PlayMode
    {
        sealed class ConsoleError : Exception
        {
            public ConsoleError(string message) : base(message) { }
        }

        /// <summary>Loads build index 0; no frame is run.</summary>
        public static void Start() => SceneManagement.SceneManager.LoadScene(0);

        /// <summary>Applies one console line and runs the frames it implies; false once the game should end.
        /// What the line makes a script do (click, hover, send, set, show) happens in its first frame, after Start.</summary>
        public static bool Apply(string line)
        {
            if (Application.quitRequested) return false;
            List<string> words = Split(line);
            if (words.Count == 0 || words[0].StartsWith("#")) return true;
            int frames = 1;
            Action action = null;
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "quit":
                        Application.quitRequested = true;
                        return false;
                    case "hold":
                        Input.Hold(Key(words, 1));
                        break;
                    case "release":
                        Input.Release(Key(words, 1));
                        break;
                    case "press":
                        KeyCode key = Key(words, 1);
                        frames = words.Count > 2 ? Count(words[2]) : 2;
                        Input.Hold(key);
                        RunFrames(frames, null);
                        Input.Release(key);
                        return !Application.quitRequested;
                    case "button":
                        Input.PushButton(Word(words, 1));
                        break;
                    case "click":
                        action = Clickable(Word(words, 1)).onClick.Invoke;
                        break;
                    case "hover":
                        GameObject hovered = Active(Word(words, 1));
                        // The message goes straight to the named object, whatever lies in front of
                        // it and whether or not it has a collider, unlike Unity, which sends
                        // OnMouseEnter and OnMouseExit only to a collider under the pointer.
                        action = () => World.SendToAll(hovered, "OnMouseEnter");
                        break;
                    case "unhover":
                        GameObject left = Active(Word(words, 1));
                        action = () => World.SendToAll(left, "OnMouseExit");
                        break;
                    case "send":
                        GameObject target = Lookup(Word(words, 1));
                        string method = Word(words, 2);
                        if (words.Count > 3) action = () => target.SendMessage(method, words[3]);
                        else action = () => target.SendMessage(method);
                        break;
                    case "set":
                        action = Setter(Lookup(Word(words, 1)), Word(words, 2), Word(words, 3), Word(words, 4));
                        break;
                    case "show":
                        GameObject shown = Lookup(Word(words, 1));
                        action = () => Show(shown);
                        break;
                    case "wait":
                        frames = Count(Word(words, 1));
                        break;
                    default:
                        throw new ConsoleError("unknown command: " + words[0]);
                }
            }
            catch (ConsoleError e)
            {
                Console.Out.WriteLine("[Console] " + e.Message);
                return true;
            }
            RunFrames(frames, action);
            return !Application.quitRequested;
        }

        /// <summary>Start, then each line of input until quit, its end or Application.Quit.</summary>
        public static void Run(TextReader input)
        {
            Start();
            string line;
            while (!Application.quitRequested && (line = input.ReadLine()) != null)
                if (!Apply(line)) break;
        }

        /// <summary>Wipes the whole world: objects, prefabs, scenes, time, input, invokes, coroutines, events.</summary>
        public static void Reset() => World.Reset();

        static void RunFrames(int frames, Action action)
        {
            for (int i = 0; i < frames && !Application.quitRequested; i++) World.RunFrame(i == 0 ? action : null);
        }

        static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = null;
            bool quoted = false;
            foreach (char ch in line ?? "")
            {
                if (ch == '"') { quoted = !quoted; word ??= new StringBuilder(); }
                else if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (word != null) words.Add(word.ToString());
                    word = null;
                }
                else (word ??= new StringBuilder()).Append(ch);
            }
            if (word != null) words.Add(word.ToString());
            return words;
        }

        static string Word(List<string> words, int index) =>
            index < words.Count ? words[index] : throw new ConsoleError(words[0] + ": missing argument " + index);

        static KeyCode Key(List<string> words, int index) =>
            Enum.TryParse(Word(words, index), true, out KeyCode key) && !int.TryParse(words[index], out _)
                ? key : throw new ConsoleError("unknown key: " + words[index]);

        static int Count(string text) =>
            int.TryParse(text, out int n) && n >= 0 ? n : throw new ConsoleError("not a frame count: " + text);

        /// <summary>An object of the loaded scenes by name, active ones first.</summary>
        static GameObject Lookup(string name) =>
            World.Find(name, false) ?? World.Find(name, true) ?? throw new ConsoleError("no object named " + name);

        static GameObject Active(string name) => World.Find(name, false) ?? throw new ConsoleError("no active object named " + name);

        static Button Clickable(string name)
        {
            GameObject go = Active(name);
            Button button = go.GetComponent<Button>();
            if (button == null || !button.enabled || !button.interactable) throw new ConsoleError(name + " has no interactable Button");
            return button;
        }

        /// <summary>The Inspector: writes a public field (or a stand-in component's property).</summary>
        static Action Setter(GameObject go, string componentName, string member, string text)
        {
            Component c = go.GetComponent(componentName) ?? throw new ConsoleError(go.name + " has no " + componentName);
            // Only public instance fields and properties are looked up, while Unity's Inspector
            // also edits non-public fields marked SerializeField; and no OnValidate follows the
            // write, which the editor sends after an Inspector change.
            FieldInfo field = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public);
            PropertyInfo property = field == null ? c.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public) : null;
            Type type = field?.FieldType ?? (property != null && property.CanWrite && property.SetMethod.IsPublic ? property.PropertyType : null);
            if (type == null) throw new ConsoleError(componentName + " has no public field " + member);
            if (!World.Convert(text, type, out object value) || (value == null && type != typeof(string)))
                throw new ConsoleError("cannot write " + text + " into " + member + " (" + type.Name + ")");
            if (field != null) return () => field.SetValue(c, value);
            return () => property.SetValue(c, value);
        }

        /// <summary>The Inspector: prints each component with its public fields (and a stand-in component's properties).</summary>
        static void Show(GameObject go)
        {
            Console.Out.WriteLine("[Show] " + go.name + (go.activeInHierarchy ? "" : " (inactive)") + " tag=" + go.tag + " layer=" + go.layer);
            foreach (Component c in go.components)
            {
                Console.Out.WriteLine("  " + c.GetType().Name);
                // Only public fields are listed, unlike Unity's Inspector, which also shows
                // non-public fields marked SerializeField and hides public ones marked
                // NonSerialized.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    Console.Out.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
                for (Type t = c.GetType(); t != typeof(Component) && t.Assembly == typeof(Object).Assembly; t = t.BaseType)
                    foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (p.CanRead && p.CanWrite && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0)
                            Console.Out.WriteLine("    " + p.Name + " = " + Format(p.GetValue(c)));
            }
        }

        static string Format(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return s;
                case float f: return f.ToString(CultureInfo.InvariantCulture);
                case double d: return d.ToString(CultureInfo.InvariantCulture);
                case Object o: return Object.IsAlive(o) ? o.ToString() : "null";
                case IEnumerable items: return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
                default: return value.ToString();
            }
        }
    }
}
