// The host program: does Unity's part for one scene. It builds the scene (Scene.cs), runs frames on the host clock,
// prints what the scripts log and every change of a UI text as `PATH: text`, then plays host events read from
// standard input, one a line: `wait S`, `tap PATH METHOD [ARG]`, `enter PATH OTHER`, `exit PATH OTHER`.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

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
                Play(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                e = e.InnerException ?? e;
                Console.WriteLine($"! {line}: {e.GetType().Name}: {e.Message}");
            }
        }
        return 0;
    }

    private static void Play(string[] words)
    {
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                Host.Step(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "tap" when words.Length >= 3 && Find(words[1]) is GameObject target:
                Tap(target, words[2], words.Length > 3 ? words[3] : null);
                Host.Step(0f);
                return;
            case "enter" when words.Length == 3 && Find(words[1]) is GameObject zone && Find(words[2]) is GameObject other:
                Trigger(zone, other, "OnTriggerEnter");
                return;
            case "exit" when words.Length == 3 && Find(words[1]) is GameObject zone && Find(words[2]) is GameObject other:
                Trigger(zone, other, "OnTriggerExit");
                return;
            case "tap":
            case "enter":
            case "exit":
                return;
        }
        Console.WriteLine($"! unknown event: {string.Join(' ', words)}");
    }

    // What a button's onClick does: it calls the public METHOD of a script on the object, active or not.
    private static void Tap(GameObject target, string method, string argument)
    {
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            var found = script.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (found == null)
                continue;
            var args = argument == null ? null : new[] { Convert.ChangeType(argument, found.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            found.Invoke(script, args);
            return;
        }
        Console.WriteLine($"! no method {method} on {Host.PathOf(target.transform)}");
    }

    // Unity sends a trigger message to both objects, each with the other's collider.
    private static void Trigger(GameObject zone, GameObject other, string message)
    {
        if (zone.GetComponent<Collider>() == null || other.GetComponent<Collider>() == null)
        {
            Console.WriteLine($"! {message} needs a collider on both {zone.name} and {other.name}");
            return;
        }
        zone.SendMessage(message, other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        other.SendMessage(message, zone.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        Host.Step(0f);
    }

    private static GameObject Find(string path)
    {
        var found = Host.Find(path);
        if (found == null)
            Console.WriteLine($"! no object at {path}");
        return found;
    }
}
