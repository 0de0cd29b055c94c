// A plain stand-in for the Unity engine's player: it loads the first scene, then carries out typed
// commands, one a line, in place of the keys, clicks and contacts of a person at the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace UnityHost
{
    public static class CommandPlayer
    {
        /// <summary>Loads build index 0, or the one given first, and reads commands until the input or the game ends.</summary>
        public static void Run((int index, string name, Action build)[] scenes, string[] args)
        {
            Engine.Boot(scenes, args.Length > 0 ? int.Parse(args[0]) : 0);
            string line;
            while (!Engine.Quit && (line = Console.ReadLine()) != null) Do(line);
        }

        public static void Do(string line)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            try
            {
                if (!Command(w)) Console.WriteLine("Unknown command: " + line);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException);
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot do '" + line + "': " + e.Message);
            }
        }

        static bool Command(string[] w)
        {
            string rest = string.Join(" ", w.Skip(1));
            switch (w[0])
            {
                case "wait":
                    for (int n = (int)Math.Round(Number(w[1]) * 60); n > 0 && !Engine.Quit; n--) Engine.Frame();
                    return true;
                case "key":
                    Input.pendingKeys.Add(Enum.Parse<KeyCode>(w[1]));
                    return true;
                case "axis":
                    Input.axes[w[1]] = Number(w[2]);
                    return true;
                case "click":
                    Input.pendingClick = true;
                    return true;
                case "press":
                    GameObject pressed = Find(rest);
                    Button button = pressed?.GetComponent<Button>();
                    if (button != null && pressed.activeInHierarchy && button.interactable) button.onClick.Invoke();
                    return true;
                case "touch":
                case "untouch":
                    GameObject a = Find(w[1]), b = Find(w[2]);
                    if (a != null && b != null) Engine.Touch(a, b, w[0] == "touch");
                    return true;
                case "call":
                    Call(Find(w[1]), w[2].Split('.'), w.Skip(3).ToArray());
                    return true;
                case "show":
                    Show(Find(rest));
                    return true;
            }
            return false;
        }

        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        static GameObject Find(string name)
        {
            GameObject obj = Engine.Find(name);
            if (obj == null) Console.WriteLine("No object named " + name);
            return obj;
        }

        static void Call(GameObject obj, string[] target, string[] args)
        {
            if (obj == null) return;
            Component component = obj.components.FirstOrDefault(c => c.GetType().Name == target[0]);
            MethodInfo method = component?.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                Console.WriteLine("No method " + string.Join(".", target) + " with " + args.Length + " arguments on " + obj.name);
                return;
            }
            object[] values = method.GetParameters()
                .Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
                    : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture))
                .ToArray();
            object result = method.Invoke(component, values);
            if (method.ReturnType != typeof(void)) Console.WriteLine(Format(result));
        }

        static void Show(GameObject obj)
        {
            if (obj == null) return;
            Console.WriteLine(obj.name + ": " + (obj.activeInHierarchy ? "active" : "inactive") + ", position "
                + obj.transform.position + ", scale " + obj.transform.localScale);
            foreach (Component c in obj.components.Where(c => !(c is Transform)))
                Console.WriteLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled) " : " ") + Members(c));
        }

        static string Members(object value)
        {
            var shown = new List<string>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
            for (Type t = value.GetType(); t != typeof(object) && t != typeof(UnityEngine.Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                shown.AddRange(t.GetFields(flags).Select(f => f.Name + ": " + Format(f.GetValue(value))));
                shown.AddRange(t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0)
                    .Select(p => p.Name + ": " + Format(p.GetValue(value))));
            }
            return "{" + string.Join(", ", shown) + "}";
        }

        /// <summary>Other objects by their name, lists by their items, other values as they print.</summary>
        static string Format(object value)
        {
            switch (value)
            {
                case null: return "null";
                case UnityEngine.Object o: return o.name;
                case string s: return "\"" + s + "\"";
                case IEnumerable items: return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.GetType().IsValueType ? value.ToString() : Members(value);
            }
        }
    }
}
