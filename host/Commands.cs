/*
 * Turns one text line into an action on the running game: the line is split into words, and the
 * first word chooses wait, key, tap, drag, call, screen or quit. Every command that acts on the
 * game then advances the engine by one step, except wait, which runs it for the given seconds. Any
 * error from a command is printed and the line counts as handled, so a script keeps going after a
 * bad line. Numbers and arguments are parsed with the invariant culture, so "0.5" means half on
 * every locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;
using Pointer = UnityEngine.EventSystems.Pointer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The typed commands of the start: wait, tap, call, key, drag, screen, quit.</summary>
    public static class Commands
    {
        /// <summary>Runs one command line; false on quit.</summary>
        public static bool Run(string line)
        {
            // A null separator splits on any whitespace, and empty entries are dropped, so "  tap
            // Play " gives the words "tap" and "Play".
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with "#" do nothing and let the script continue.
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            try
            {
                switch (words[0])
                {
                    case "quit": return false;
                    case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Engine.Step(); break;
                    // The remaining words are joined again, so "tap Button Play" taps the object
                    // named "Button Play".
                    case "tap": Tap(string.Join(" ", words.Skip(1))); Engine.Step(); break;
                    case "drag":
                        // Both offsets must be given; a missing word throws and is printed by the
                        // handler below.
                        Pointer.Drag(Active(words[1]), new Vector2(Float(words[2]), Float(words[3])));
                        Engine.Step();
                        break;
                    case "call": Call(words[1], words.Skip(2).ToArray()); Engine.Step(); break;
                    case "screen": Console.WriteLine(Screen()); break;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                // Reflection wraps an exception thrown by the invoked method, so the inner one is
                // shown to give that method's own message.
                Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
            }
            return true;
        }

        static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static GameObject Active(string name)
        {
            // GameObject.Find finds only active objects, so an inactive target is reported as
            // missing.
            GameObject go = GameObject.Find(name);
            if (go == null) throw new ArgumentException("no active object named " + name);
            return go;
        }

        /// <summary>Touches an object: a UI element gets its pointer handlers, triggers and click; an object of the
        /// world is touched on the screen at its place (a level on the map).</summary>
        public static void Tap(string name)
        {
            GameObject go = Active(name);
            // UI elements and objects without a 2D collider get a pointer tap; other objects are
            // touched at their screen point as seen by the main camera.
            if (go.transform is RectTransform || go.GetComponent<Collider2D>() == null) Pointer.Tap(go);
            else Input.Touch(Camera.main.WorldToScreenPoint(go.transform.position));
        }

        /// <summary>Calls a public method of the active component, as a button wired to it in the editor would.</summary>
        public static object Call(string target, params string[] args)
        {
            // The split is at the last dot, so "GamePlayUIHandle.OnPause" gives the type
            // "GamePlayUIHandle" and the method "OnPause".
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
            // Types are matched by short name, and the first active match is used.
            Component c = Object.FindObjectsOfType<Component>().FirstOrDefault(x => x.GetType().Name == typeName);
            if (c == null) throw new ArgumentException("no active " + typeName);
            // An overload fits when the arguments cover its required parameters without exceeding
            // all of them; f(int a, int b = 2) fits one or two arguments.
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length);
            if (m == null) throw new ArgumentException(typeName + " has no public " + method + " taking " + args.Length + " arguments");
            ParameterInfo[] ps = m.GetParameters();
            // Parameters not given take their declared default values.
            object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            object result = m.Invoke(c, values);
            if (m.ReturnType != typeof(void)) Console.WriteLine(result);
            return result;
        }

        static object Convert(string s, Type t)
        {
            // Enums parse by member name, strings pass through as they are, and other types are
            // converted with the invariant culture.
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(string)) return s;
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>The renderer's stand-in: the active scene and the text of every active Text.</summary>
        public static string Screen()
        {
            var lines = new List<string> { "scene " + SceneManager.GetActiveScene().name };
            foreach (Text t in Object.FindObjectsOfType<Text>())
                if (!string.IsNullOrEmpty(t.text)) lines.Add(t.name + ": " + t.text);
            return string.Join(Environment.NewLine, lines);
        }
    }
}
