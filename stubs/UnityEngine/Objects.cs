// A plain stand-in for Unity's objects and components, with the members that the scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    internal float destroyAt = float.PositiveInfinity;

    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => o is not null && !(o is Component c ? c.gameObject : o).destroyed;

    /// <summary>
    /// Only marks a time. The scene drops whole GameObjects alone, so a destroyed component keeps
    /// running and children stay when their parent goes; Unity removes both.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) => obj.destroyAt = Math.Min(obj.destroyAt, Time.time + t);

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = ((GameObject)original).tag };
        foreach (var component in ((GameObject)original).components.Skip(1))
            copy.Add(component.Copy());
        copy.transform.parent = parent;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static T[] FindObjectsOfType<T>() => GameObject.scene.SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new();
    internal readonly List<Component> components = new();
    public string tag;

    public GameObject(string name, params Type[] types)
    {
        this.name = name;
        scene.Add(this);
        foreach (var type in types.Prepend(typeof(Transform)))
            Add((Component)Activator.CreateInstance(type));
    }

    public Transform transform => (Transform)components[0];

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => scene.Find(g => g.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(g => g.tag == tag).ToArray();

    internal void Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
    }
}

public class Component : Object
{
    internal bool started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Copy()
    {
        var copy = (Component)MemberwiseClone();
        copy.started = false;
        return copy;
    }
}

public class MonoBehaviour : Component
{
    // Unity calls a script's own methods by name; what they throw is logged and the frame goes on.
    internal void Send(string method, params object[] args)
    {
        try
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(this, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.Log(e.InnerException);
        }
    }
}

public enum Space { World, Self }

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    /// <summary>
    /// A plain reference: moving the parent does not move the child here, while Unity carries
    /// children along.
    /// </summary>
    public Transform parent;

    public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.Self ? rotation * translation : translation;
}

public class Material : Object { }

public class Renderer : Component
{
    public Material material;
}

public class AudioSource : Component { }

public class ParticleSystem : Component
{
    public float emissionRate, startSpeed;
    public Color startColor;

    public EmissionModule emission => new EmissionModule { system = this };

    public struct EmissionModule
    {
        internal ParticleSystem system;

        public float rate { get => system.emissionRate; set => system.emissionRate = value; }
    }
}

public class Camera : Component
{
    /// <summary>
    /// Throws when no object has the tag, where Unity's Camera.main gives null.
    /// </summary>
    public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>();

    // Orthographic, on an 800 by 600 pixel screen, 60 pixels a unit.
    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 400) / 60, (p.y - 300) / 60, p.z);
}

public static class Resources
{
    internal static readonly Dictionary<string, Object> assets = new();

    public static Object Load(string path) => assets.GetValueOrDefault(path);

    // The host's part: it registers the assets; a prefab among them leaves the scene.
    public static void Register(string path, Object asset)
    {
        assets[path] = asset;
        GameObject.scene.Remove(asset as GameObject);
    }
}
