// The host's commands: frames, mouse, call, pause/resume, dump and quit (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Play frames in real time, 60 a second (the example); tests play them at once.</summary>
    public static bool RealTime;

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces act as one and a blank line just returns
        // true.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "frames":
                // A count of zero or less plays no frames.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Engine.Frame();
                    // Integer division: each pause is 16 ms.
                    if (RealTime) System.Threading.Thread.Sleep(1000 / 60);
                }
                break;
            case "mouse":
                // Any word but "up" means pressed; one frame is played right after.
                Input.SetMouse(words[1] != "up", new Vector3(Number(words[2]), Number(words[3])));
                Engine.Frame();
                break;
            case "call":
                Call(words);
                break;
            case "pause":
            case "resume":
                // Pause sends true, resume false, to every MonoBehaviour.
                foreach (var b in Engine.FindAll<MonoBehaviour>()) Engine.Call(b, "OnApplicationPause", words[0] == "pause");
                break;
            case "dump":
                // The remaining words, rejoined with single spaces, name the objects to dump; with
                // none the whole scene is dumped.
                Console.Write(Dump(words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null));
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>"Type#n": the n-th component of that type in the scene, in the order they were made.</summary>
    public static Component Find(string reference)
    {
        string[] parts = reference.Split('#');
        // Takes the first Component type with that simple name in any loaded assembly; subclasses
        // also match below, through IsInstanceOfType.
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .First(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t));
        // No "#" means index 0; an index past the last match makes ElementAt throw.
        return Engine.FindAll<Component>().Where(type.IsInstanceOfType).ElementAt(parts.Length > 1 ? int.Parse(parts[1]) : 0);
    }

    static void Call(string[] words)
    {
        Component target = Find(words[1]);
        // Among instance methods of any visibility with that name, picks the one whose parameter
        // count is closest to the number of argument words; ties keep GetMethods order.
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == words[2]).OrderBy(m => Math.Abs(m.GetParameters().Length - (words.Length - 3))).First();
        ParameterInfo[] parameters = method.GetParameters();
        object[] args = new object[parameters.Length];
        for (int i = 0; i < args.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            // Missing arguments get the type's default; words with "#" go through Find; extra
            // words are ignored.
            if (i + 3 >= words.Length) args[i] = type.IsValueType ? Activator.CreateInstance(type) : null;
            else if (words[i + 3].Contains('#')) args[i] = Find(words[i + 3]);
            else args[i] = Convert.ChangeType(words[i + 3], type, CultureInfo.InvariantCulture);
        }
        object result = method.Invoke(target, args);
        if (method.ReturnType != typeof(void)) Console.WriteLine(result);
    }

    /// <summary>The screen: each active object with its x position and any text it shows.</summary>
    public static string Dump(string name)
    {
        var sb = new StringBuilder();
        foreach (var root in Engine.Roots)
        {
            // With a name, each object of that exact name is dumped as its own tree from depth 0.
            if (name == null) Dump(root, 0, sb);
            else foreach (var t in root.GetComponentsInChildren<Transform>().Where(t => t.name == name)) Dump(t.gameObject, 0, sb);
        }
        return sb.ToString();
    }

    static void Dump(GameObject go, int depth, StringBuilder sb)
    {
        // This also skips the whole subtree of an inactive object.
        if (!go.activeInHierarchy) return;
        // "0.#" keeps one decimal at most: 12.34 prints as "12.3", 160 as "160".
        sb.Append(' ', depth * 2).Append(go.name).Append(" x=").Append(go.transform.position.x.ToString("0.#", CultureInfo.InvariantCulture));
        Text text = go.GetComponent<Text>();
        if (text != null) sb.Append(" \"").Append(text.text).Append('"');
        sb.AppendLine();
        foreach (Transform child in go.transform) Dump(child.gameObject, depth + 1, sb);
    }
}
