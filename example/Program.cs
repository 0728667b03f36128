// The host program: does Unity's part for one scene. It builds the scene (Scene.cs), runs frames on the host clock,
// prints what the scripts log and every change of a UI text as `PATH: text`, then plays host events read from
// standard input, one a line (README lists them). The tests play the same lines through Play.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        TMP_Text.TextChanged += (text, value) => Console.WriteLine($"{Host.PathOf(text.transform)}: {value.Replace("\n", "\\n")}");

        Scene.Build();
        Host.Step(seconds);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Play(line);
            }
            catch (Exception e)
            {
                e = e.InnerException ?? e;
                Console.WriteLine($"! {line}: {e.GetType().Name}: {e.Message}");
            }
        }
        return 0;
    }

    public static void Play(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                Host.Step(Number(words[1]));
                return;
            case "tap" when words.Length >= 3:
                Tap(Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
                break;
            case "click" when words.Length == 2:
                var button = Find(words[1]).GetComponent<Button>() ?? throw new ArgumentException($"no Button at {words[1]}");
                if (!button.isActiveAndEnabled || !button.interactable)
                    throw new InvalidOperationException($"{words[1]} cannot be pressed now");
                button.onClick.Invoke();
                break;
            // The on-screen stick the player reads; `stick 0 0` lets it go.
            case "stick" when words.Length == 3:
                Find("UI/Joystick").GetComponent<Joystick>().SetInput(new Vector2(Number(words[1]), Number(words[2])));
                return;
            // An animation event calls the method on the scripts of the animated object, private ones too.
            case "anim" when words.Length == 3:
                Find(words[1]).SendMessage(words[2]);
                break;
            case "enter" when words.Length == 3:
                Trigger(Find(words[1]), Find(words[2]), "OnTriggerEnter");
                break;
            case "exit" when words.Length == 3:
                Trigger(Find(words[1]), Find(words[2]), "OnTriggerExit");
                break;
            case "show" when words.Length >= 3 && words[1] == "prefs":
                foreach (var key in words.Skip(2))
                    Console.WriteLine($"prefs {key}: {Pref(key)}");
                return;
            case "show" when words.Length == 2:
                Show(Find(words[1]));
                return;
            default:
                throw new ArgumentException("unknown event");
        }
        Host.Step(0f);
    }

    // What a button's onClick does: it calls the public METHOD of a script on the object, active or not.
    private static void Tap(GameObject target, string method, string argument)
    {
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            var found = script.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (found == null)
                continue;
            found.Invoke(script, argument == null ? null : new[] { Argument(argument, found.GetParameters()[0].ParameterType) });
            return;
        }
        throw new MissingMethodException($"no method {method} on {Host.PathOf(target.transform)}");
    }

    // A number, an `x,y` or `x,y,z` vector, an enum name, or the PATH of an object.
    private static object Argument(string text, Type type)
    {
        if (type == typeof(Vector2) || type == typeof(Vector3))
        {
            var n = text.Split(',').Select(Number).Concat(new[] { 0f, 0f }).ToArray();
            return type == typeof(Vector2) ? new Vector2(n[0], n[1]) : (object)new Vector3(n[0], n[1], n[2]);
        }
        if (type == typeof(GameObject))
            return Find(text);
        if (typeof(Component).IsAssignableFrom(type))
            return Find(text).GetComponent(type) ?? throw new ArgumentException($"no {type.Name} at {text}");
        if (type.IsEnum)
            return Enum.Parse(type, text);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // Unity sends a trigger message to both objects, each with the other's collider.
    private static void Trigger(GameObject zone, GameObject other, string message)
    {
        if (zone.GetComponent<Collider>() == null || other.GetComponent<Collider>() == null)
            throw new InvalidOperationException($"{message} needs a collider on both {zone.name} and {other.name}");
        zone.SendMessage(message, other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        other.SendMessage(message, zone.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
    }

    // The screen for what is not a text: active state, position and rotation, each script's simple fields and collection counts, and
// the simple properties of the engine's components.
    private static void Show(GameObject target)
    {
        Console.WriteLine($"{Host.PathOf(target.transform)}: active {target.activeInHierarchy}, position {target.transform.position}, rotation {target.transform.eulerAngles}");
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            var fields = script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly)
                .Select(f => (name: f.Name.Replace("k__BackingField", "").Trim('<', '>'), value: f.GetValue(script)))
                .Where(f => f.value is IConvertible || f.value is ICollection || f.value is Vector3)
                .Select(f => $"{f.name} {(f.value is ICollection c ? "[" + c.Count + "]" : Convert.ToString(f.value, CultureInfo.InvariantCulture))}");
            Console.WriteLine($"  {script.GetType().Name}: {string.Join(", ", fields)}");
        }
        // The engine's components: their simple properties (an animator also lists its parameters).
        foreach (var component in target.GetComponents<Component>().Where(c => !(c is MonoBehaviour) && !(c is Transform)))
        {
            var properties = component.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.Name != "name" && p.Name != "tag" && p.GetIndexParameters().Length == 0 && (typeof(IConvertible).IsAssignableFrom(p.PropertyType) || p.PropertyType == typeof(Vector3)))
                .Select(p => $"{p.Name} {Convert.ToString(p.GetValue(component), CultureInfo.InvariantCulture)}");
            Console.WriteLine($"  {component.GetType().Name}: {string.Join(", ", properties)}{(component is Animator ? ", " + component : "")}");
        }
    }

    private static object Pref(string key) =>
        !PlayerPrefs.HasKey(key) ? "unset" : PlayerPrefs.GetString(key, null) ?? (object)(PlayerPrefs.GetFloat(key, float.NaN) is var f && !float.IsNaN(f) ? f : PlayerPrefs.GetInt(key));

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    private static GameObject Find(string path) => Host.Find(path) ?? throw new ArgumentException($"no object at {path}");
}
