// Part of the engine stand-in: builds GameObjects from the plain text view that stands in for a Unity scene
// or prefab. One object a line: its path, then " | "-separated parts: "off" (inactive), "#tag", a
// component's class name, or "field=value" for the component named last (a GameObject field takes the path
// of an object in the same file). Missing parents are made on the way; "#" starts a comment line.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Layout
{
    public static List<GameObject> Build(IEnumerable<string> lines)
    {
        var objects = new Dictionary<string, GameObject>();
        var roots = new List<GameObject>();
        foreach (string line in lines.Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
        {
            string[] parts = line.Split(" | ");
            GameObject go = Get(parts[0].Trim(), objects, roots);
            Component last = null;
            foreach (string part in parts.Skip(1).Select(p => p.Trim()))
            {
                int eq = part.IndexOf('=');
                if (part == "off") go.active = false;
                else if (part.StartsWith("#")) go.tag = part.Substring(1);
                else if (eq < 0) last = go.AddComponent(FindType(part));
                else
                {
                    FieldInfo f = last.GetType().GetField(part.Substring(0, eq));
                    string value = part.Substring(eq + 1);
                    f.SetValue(last, f.FieldType == typeof(GameObject) ? Get(value, objects, roots) : Convert(value, f.FieldType));
                }
            }
        }
        return roots;
    }

    static GameObject Get(string path, Dictionary<string, GameObject> objects, List<GameObject> roots)
    {
        if (objects.TryGetValue(path, out GameObject go)) return go;
        int slash = path.LastIndexOf('/');
        go = new GameObject(path.Substring(slash + 1));
        if (slash < 0) roots.Add(go);
        else go.transform.parent = Get(path.Substring(0, slash), objects, roots).transform;
        return objects[path] = go;
    }

    static System.Type FindType(string name) => new[] { typeof(Component).Assembly, Assembly.Load("Assembly-CSharp") }
        .SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

    internal static object Convert(string value, System.Type type) =>
        type.IsEnum ? System.Enum.Parse(type, value) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
}
