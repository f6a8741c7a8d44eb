// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): a plain tree of objects that the player in stubs/Player loads and runs. No renderer.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }

    /// <summary>Copies the object and its children; references between them point at the copies.</summary>
    public static GameObject Instantiate(GameObject original)
    {
        var map = new Dictionary<Object, Object>();
        GameObject copy = Copy(original, map);
        copy.name = original.name + "(Clone)";
        foreach (Component c in map.Values.OfType<Component>())
            for (System.Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
                    else if (value is Events.UnityEventBase) f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
                }
        return copy;
    }

    static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
    {
        var go = new GameObject(source.name) { tag = source.tag, active = source.active };
        map[source] = go;
        map[source.transform] = go.transform;
        foreach (Component c in source.components.Skip(1))
        {
            var copy = (Component)c.MemberwiseClone();
            go.components.Add(copy);
            map[c] = copy;
        }
        foreach (Transform child in source.transform.children) Copy(child.gameObject, map).transform.parent = go.transform;
        return go;
    }

    public static void Destroy(Object obj)
    {
        // In this stub, Destroy only removes a GameObject from the tree at once and ignores any
        // other object, unlike Unity, which also destroys components and does so at the end of the
        // frame.
        if (obj is GameObject go) { go.transform.parent = null; GameObject.roots.Remove(go); }
    }

    public static T FindObjectOfType<T>() where T : Object =>
        GameObject.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal static List<GameObject> roots = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    internal bool active = true;
    public string tag = "Untagged";
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)AddComponent(typeof(Transform));
        roots.Add(this);
    }

    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// In this stub, SetActive only sets the flag, unlike Unity, which also calls OnEnable or
    /// OnDisable.
    /// </summary>
    public void SetActive(bool value) => active = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

    internal Component AddComponent(System.Type type)
    {
        var c = (Component)System.Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    /// <summary>An active object by name, or by its path from the scene's root when the name holds a '/'.</summary>
    public static GameObject Find(string name) =>
        Scene().FirstOrDefault(g => g.activeInHierarchy && (name.Contains('/') ? g.Path() == name : g.name == name));

    public void SendMessage(string methodName, object value = null)
    {
        // In this stub, a method that no script has is skipped silently, unlike Unity's
        // SendMessage, which by default logs an error when there is no receiver.
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
    }

    internal static IEnumerable<GameObject> Scene() => roots.ToList().SelectMany(r => r.transform.Tree());
    internal string Path() => transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(string type) => gameObject.GetComponent(type);
    internal virtual string Describe() => null;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
    internal List<IEnumerator> routines = new List<IEnumerator>();

    /// <summary>Runs the routine up to its first yield now; the player runs one more step each frame.</summary>
    public void StartCoroutine(IEnumerator routine)
    {
        // In this stub, every yielded value waits one frame, unlike Unity, which waits for a
        // yielded async operation or WaitForSeconds to finish.
        if (routine.MoveNext()) routines.Add(routine);
    }

    /// <summary>Calls a message method by name, as Unity does; a text value is converted to its parameter's type.</summary>
    internal void Call(string method, object value = null)
    {
        MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        ParameterInfo[] p = m?.GetParameters();
        m?.Invoke(m.IsStatic ? null : this, p.Length == 0 ? null : new[] { value is string s ? Layout.Convert(s, p[0].ParameterType) : value });
    }
}

public class Transform : Component
{
    internal List<Transform> children = new List<Transform>();
    Transform parentTransform;
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public Transform parent
    {
        get => parentTransform;
        set
        {
            if (parentTransform != null) parentTransform.children.Remove(this); else GameObject.roots.Remove(gameObject);
            parentTransform = value;
            if (value != null) value.children.Add(this); else GameObject.roots.Add(gameObject);
        }
    }

    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string n in path.Split('/')) t = t?.children.FirstOrDefault(c => c.name == n);
        return t;
    }

    internal IEnumerable<GameObject> Tree() => new[] { gameObject }.Concat(children.ToList().SelectMany(c => c.Tree()));
}
