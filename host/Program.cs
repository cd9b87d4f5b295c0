// The start: does the Unity player's part. `dotnet run --project host -- <scene> [command ...]`;
// with no commands after the scene, commands are read from standard input, one a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Loads the scene named by the first argument, or "empty" when there is none. Each further
    /// argument then runs as one whole command line, so a command of several words has to reach the
    /// program as a single argument. Without further arguments, standard input is read instead. The
    /// loop stops at the first command that returns false, and PlayerPrefs are saved on every
    /// normal exit, whether it came from `quit` or from the end of input.
    /// </summary>
    public static int Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "empty");
        // Both sources are lazy, so each command runs before the next line is read from standard
        // input.
        IEnumerable<string> lines = args.Length > 1 ? args.Skip(1) : ReadLines();
        foreach (string line in lines)
            if (!Host.Commands.Run(line)) break;
        PlayerPrefs.Save(); // as Unity does when the player quits
        return 0;
    }

    /// <summary>
    /// Yields lines until Console.ReadLine returns null at the end of input.
    /// </summary>
    static IEnumerable<string> ReadLines()
    {
        string line;
        while ((line = Console.ReadLine()) != null) yield return line;
    }
}

public static class Host
{
    /// <summary>
    /// Guards the one-time assembly load and scene registration, so a later call to Start only
    /// resets the player and loads a scene.
    /// </summary>
    static bool s_Registered;

    /// <summary>Drops everything and loads the scene.</summary>
    public static void Start(string scene)
    {
        if (!s_Registered)
        {
            // Assembly.Load by name throws if the game assembly cannot be found, and that happens
            // before any registration or reset.
            Assembly.Load("Assembly-CSharp");
            Scenes.RegisterAll();
            s_Registered = true;
        }
        Player.Reset();
        Player.LoadLevel(scene);
    }

    public static class Commands
    {
        /// <summary>Runs one command line; false after `quit`.</summary>
        public static bool Run(string line)
        {
            // An empty or all-blank line splits into no words; it is skipped and still returns
            // true, so the loop goes on.
            List<string> w = Split(line);
            if (w.Count == 0) return true;
            try
            {
                // Each case reads its arguments by index. A missing argument throws
                // ArgumentOutOfRangeException, which the first catch reports as a bad command.
                switch (w[0])
                {
                    case "screen": Player.ScreenWidth = int.Parse(w[1]); Player.ScreenHeight = int.Parse(w[2]); break;
                    case "frames": Player.Frames(int.Parse(w[1])); break;
                    case "key": Player.PressKey(Key(w[1])); break;
                    case "hold": Player.HoldKey(Key(w[1]), true); break;
                    case "release": Player.HoldKey(Key(w[1]), false); break;
                    case "mouse": Player.MouseAxes(Num(w[1]), Num(w[2])); break;
                    // The object is looked up now, but the click is delivered during the next
                    // update through Player.InNextUpdate. Click then checks the UI cameras as they
                    // are at that time.
                    case "click": GameObject clicked = Obj(w[1]); if (clicked != null) Player.InNextUpdate(() => Click(clicked)); break;
                    // Sends at most one argument, which Arg parses. When the object is missing,
                    // Obj prints a message and nothing is sent.
                    case "send": Obj(w[1])?.SendMessage(w[2], w.Count > 3 ? Arg(w[3]) : null); break;
                    case "add": Add(w); break;
                    // The value is the rest of the words joined with single spaces, so `set o C.f
                    // a b` sets the text "a b".
                    case "set": Set(w[1], w[2], string.Join(" ", w.Skip(3))); break;
                    case "call": Call(w); break;
                    case "static": SetStatic(w[1], string.Join(" ", w.Skip(2))); break;
                    // Prints the port exactly as it was given.
                    case "lineserver": new LineServer().Start(int.Parse(w[1])); Console.WriteLine("line server on 127.0.0.1:" + w[1]); break;
                    case "show": if (w.Count > 1) ShowObject(w[1]); else ShowScene(); break;
                    case "load": Application.LoadLevel(w[1]); break;
                    case "platform": Player.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), w[1], true); break;
                    case "quit": return false;
                    default: Console.WriteLine("unknown command: " + line); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is ArgumentOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            }
            catch (Exception e) { Player.LogException(e is TargetInvocationException ? e.InnerException : e); }
            return true;
        }

        /// <summary>
        /// Example: `send "Main Camera" OnClick` becomes the words send, Main Camera and OnClick. A
        /// quote mid-word is kept: a"b stays a"b. After a closing quote, the same word goes on: "a
        /// b"c gives a bc. A lone "" gives an empty word. An unclosed quote runs to the end of the
        /// line.
        /// </summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            // A word that starts with ' or " runs to the same quote; quotes inside a word are kept.
            char quote = '\0';
            bool any = false;
            foreach (char c in line.Trim())
            {
                if (!any && (c == '"' || c == '\'')) { quote = c; any = true; }
                else if (c == quote) quote = '\0';
                else if (char.IsWhiteSpace(c) && quote == '\0') { if (any) words.Add(sb.ToString()); sb.Clear(); any = false; }
                else { sb.Append(c); any = true; }
            }
            if (any) words.Add(sb.ToString());
            return words;
        }

        // An NGUI click: none while a UI camera takes neither mouse nor touch (as during a purchase).
        static void Click(GameObject go)
        {
            // Looks at every object in Player.AllObjects without checking whether it is active.
            // The message goes only to the clicked object itself, and DontRequireReceiver means an
            // object with no OnClick handler raises no error.
            if (!Player.AllObjects.Any(o => o.GetComponent<UICamera>() is UICamera c && !c.useMouse && !c.useTouch))
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The name match ignores case. An unknown name throws ArgumentException, which Run reports
        /// as a bad command.
        /// </summary>
        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
        /// <summary>
        /// Invariant culture, so the decimal separator is always a dot, whatever the machine's
        /// locale.
        /// </summary>
        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// The name must match exactly. An active object is preferred; otherwise an inactive one
        /// with that name is used, so templates can still be reached. Prints a message and returns
        /// null when no object has the name.
        /// </summary>
        static GameObject Obj(string name)
        {
            GameObject go = Player.AllObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)
                ?? Player.AllObjects.FirstOrDefault(o => o.name == name);
            if (go == null) Console.WriteLine("no object " + name);
            return go;
        }

        // A message argument: a number, another object by name, or text.
        static object Arg(string s)
        {
            // The order decides the type: "3" becomes int 3, "3.5" becomes float 3.5, and anything
            // else is tried as an object name before falling back to the text itself.
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
            return (object)GameObject.Find(s) ?? s;
        }

        static void Add(List<string> w)
        {
            // Reuses the first object with that name, active or not, or makes a new top-level one.
            // Then each later word is added as a component by its type name.
            GameObject go = Player.AllObjects.FirstOrDefault(o => o.name == w[1]) ?? new GameObject(w[1]);
            foreach (string cls in w.Skip(2)) go.AddComponent(cls);
        }

        /// <summary>
        /// The member is written as Component.member and split at the last dot. Without a dot,
        /// Substring(0, -1) throws, and Run reports a bad command. A field is looked up first,
        /// public or not; a property is tried only when no field has that name. The text is then
        /// converted by Parse to the member's type.
        /// </summary>
        static void Set(string objName, string member, string value)
        {
            GameObject go = Obj(objName);
            if (go == null) return;
            int dot = member.LastIndexOf('.');
            Component c = go.GetComponent(member.Substring(0, dot));
            if (c == null) { Console.WriteLine("no component " + member.Substring(0, dot) + " on " + objName); return; }
            string name = member.Substring(dot + 1);
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo f = c.GetType().GetField(name, all);
            PropertyInfo p = f == null ? c.GetType().GetProperty(name, all) : null;
            if (f == null && p == null) { Console.WriteLine("no member " + member); return; }
            object v = Parse(value, f != null ? f.FieldType : p.PropertyType);
            if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
        }

        // A static field of a game class, e.g. GameParams.ROUND_TIME_MODE (2 plays the racing course).
        static void SetStatic(string member, string value)
        {
            int dot = member.LastIndexOf('.');
            // The class is looked up only in the game assembly and must be named in full. An
            // unknown class or field prints "no static" and changes nothing.
            FieldInfo f = Type.GetType(member.Substring(0, dot) + ", Assembly-CSharp")?.GetField(member.Substring(dot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) { Console.WriteLine("no static " + member); return; }
            f.SetValue(null, Parse(value, f.FieldType));
        }

        // Calls a component's method with arguments parsed for its parameters and prints what it returns.
        static void Call(List<string> w)
        {
            GameObject go = Obj(w[1]);
            if (go == null) return;
            int dot = w[2].LastIndexOf('.');
            Component c = go.GetComponent(w[2].Substring(0, dot));
            // Static methods are found too. Among overloads, the first one GetMethods returns with
            // the right name and argument count wins. A missing component also ends in "no
            // method".
            MethodInfo m = c?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(k => k.Name == w[2].Substring(dot + 1) && k.GetParameters().Length == w.Count - 3);
            if (m == null) { Console.WriteLine("no method " + w[2] + " on " + w[1]); return; }
            object[] args = m.GetParameters().Select((q, i) => Parse(w[i + 3], q.ParameterType)).ToArray();
            object r = m.Invoke(c, args);
            // A void method prints nothing. Any other result is printed through Format.
            if (m.ReturnType != typeof(void)) Console.WriteLine(w[2] + " = " + Format(r));
        }

        // Numbers, text, true/false, enums, vectors as x,y,z, objects by name, and comma lists of these.
        static object Parse(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsArray)
            {
                string[] parts = s.Length == 0 ? new string[0] : s.Split(',');
                Array a = Array.CreateInstance(t.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++) a.SetValue(Parse(parts[i].Trim(), t.GetElementType()), i);
                return a;
            }
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Vector4))
            {
                // Four zeros are appended, so missing components read as 0 and extra ones are
                // ignored. For example, "1" for a Vector2 gives (1, 0).
                float[] n = s.Split(',').Select(Num).Concat(new float[4]).ToArray();
                if (t == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
                return t == typeof(Vector2) ? (object)new Vector2(n[0], n[1]) : new Vector3(n[0], n[1], n[2]);
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                GameObject go = s == "null" ? null : Obj(s);
                if (go == null) return null;
                return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
            }
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        // Each active object: its path, position and the text of any label/text/input on it.
        static void ShowScene()
        {
            // The time is printed with at most three decimals.
            Console.WriteLine("scene " + Application.loadedLevelName + " at " + Time.time.ToString("0.###", CultureInfo.InvariantCulture) + "s");
            foreach (GameObject go in Player.AllObjects)
            {
                if (!go.activeInHierarchy) continue;
                var sb = new StringBuilder("  " + Path(go.transform) + " " + go.transform.position);
                // Only components on this very object are kept, inactive ones included. A text
                // that is null or not a string is skipped.
                foreach (Component c in go.GetComponentsInChildren<Component>(true).Where(k => k.gameObject == go))
                {
                    object text = Member(c, "text");
                    if (text is string) sb.Append(" " + c.GetType().Name + "=\"" + text + "\"");
                }
                Console.WriteLine(sb);
            }
        }

        /// <summary>
        /// Prints the path, flags and transform. Then, for each component other than Transform, it
        /// prints whether it is disabled, its public instance fields, and a text property. The text
        /// is printed only when it is not already a public field listed above, so it never shows
        /// twice.
        /// </summary>
        static void ShowObject(string name)
        {
            GameObject go = Obj(name);
            if (go == null) return;
            Transform t = go.transform;
            Console.WriteLine(Path(t) + " active=" + go.activeSelf + " layer=" + go.layer + " tag=" + go.tag);
            Console.WriteLine("  position=" + t.position + " rotation=" + t.eulerAngles + " scale=" + t.localScale);
            foreach (Component c in go.GetComponentsInChildren<Component>(true).Where(k => k.gameObject == go))
            {
                if (c is Transform) continue;
                Console.WriteLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    Console.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
                object text = Member(c, "text");
                if (text is string && c.GetType().GetField("text") == null) Console.WriteLine("    text = " + Format(text));
            }
        }

        /// <summary>
        /// Looks for a public field first, then a public property without index parameters. Returns
        /// null when neither exists. An exception from a getter reaches Run's general catch.
        /// </summary>
        static object Member(object o, string name)
        {
            FieldInfo f = o.GetType().GetField(name);
            if (f != null) return f.GetValue(o);
            PropertyInfo p = o.GetType().GetProperty(name);
            return p != null && p.GetIndexParameters().Length == 0 ? p.GetValue(o) : null;
        }

        /// <summary>
        /// Example: "UI Root/UICamera/main_panel".
        /// </summary>
        static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

        /// <summary>
        /// A Unity object prints as its name, or as "null" once destroyed, because of Unity's bool
        /// conversion. Strings are quoted and checked before IEnumerable, so they are not split
        /// into characters. Collections print recursively, so int[]{1,2} gives "[1, 2]".
        /// </summary>
        static string Format(object v)
        {
            if (v is UnityEngine.Object o) return o ? o.name : "null";
            if (v == null) return "null";
            if (v is string s) return "\"" + s + "\"";
            if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }
}
