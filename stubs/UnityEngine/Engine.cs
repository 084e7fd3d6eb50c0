// A plain stand-in for Unity's frame loop, 2D physics, input and time; nothing is drawn and nothing plays sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    // An empty scene at time 0.
    public static void Reset()
    {
        GameObject.scene.Clear();
        Physics2D.contacts.Clear();
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        Application.hasQuit = false;
        Time.time = 0;
    }

    // One frame, in Unity's order.
    public static void Frame()
    {
        // Only Start, Update and LateUpdate are sent, and physics steps once a frame; Unity also
        // sends Awake, OnEnable and FixedUpdate, and steps physics on its own fixed clock.
        foreach (var behaviour in Behaviours(false))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        Physics2D.Step();
        foreach (var method in new[] { "Update", "LateUpdate" })
            Behaviours(true).ForEach(b => b.Send(method));
        GameObject.scene.RemoveAll(g => g.destroyed = g.destroyAt <= Time.time);
        Input.buttonsDown.Clear();
        Time.time += Time.deltaTime;
    }

    private static List<MonoBehaviour> Behaviours(bool started) => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started == started).ToList();
}

public enum ForceMode2D { Force, Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity, drag;
    internal bool touching;

    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += force * (mode == ForceMode2D.Force ? Time.deltaTime : 1);

    // In degrees a second, for a mass and inertia of 1.
    public void AddTorque(float torque) => angularVelocity += torque * Time.deltaTime * 57.3f;

    public bool IsTouchingLayers() => touching;
}

public class BoxCollider2D : Component
{
    public Vector2 size = new Vector2(1, 1);
}

public struct ContactPoint2D
{
    public Vector2 point;
}

public class Collision2D
{
    public GameObject gameObject;
    public ContactPoint2D[] contacts;

    public Transform transform => gameObject.transform;
}

public static class Physics2D
{
    internal static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new();

    // Gravity and drag move the bodies; boxes that overlap are pushed apart and lose their speed into each other.
    internal static void Step()
    {
        float dt = Time.deltaTime;
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            body.touching = false;
            // Only the position is moved; angularVelocity never turns the body here, unlike Unity,
            // where a spinning body rotates.
            body.velocity = (body.velocity + new Vector2(0, -9.81f * dt)) * (1 / (1 + body.drag * dt));
            body.transform.position += (Vector3)(body.velocity * dt);
        }
        var boxes = Object.FindObjectsOfType<BoxCollider2D>();
        var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        foreach (var (a, b) in boxes.SelectMany((a, i) => boxes.Skip(i + 1).Select(b => (a, b))))
        {
            Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
            Vector2 pa = a.transform.position, pb = b.transform.position, half = (a.size + b.size) * 0.5f;
            float dx = half.x - Math.Abs(pb.x - pa.x), dy = half.y - Math.Abs(pb.y - pa.y);
            if ((!ra && !rb) || dx <= 0 || dy <= 0)
                continue;
            var point = new Vector2(Middle(pa.x, a.size.x, pb.x, b.size.x), Middle(pa.y, a.size.y, pb.y, b.size.y));
            // Out along the shallower overlap, from a toward b; two bodies share the push and the lost speed.
            var normal = dx < dy ? new Vector2(Math.Sign(pb.x - pa.x), 0) : new Vector2(0, Math.Sign(pb.y - pa.y));
            Vector2 closing = (rb ? rb.velocity : default) - (ra ? ra.velocity : default);
            float share = !rb ? 1 : !ra ? 0 : 0.5f, into = Math.Min(closing.x * normal.x + closing.y * normal.y, 0);
            foreach (var (body, part) in new[] { (ra, -share), (rb, 1 - share) })
            {
                if (body)
                {
                    body.touching = true;
                    body.transform.position += (Vector3)(normal * (Math.Min(dx, dy) * part));
                    body.velocity -= normal * (into * part);
                }
            }
            now.Add((a, b));
            var message = contacts.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
            Send(a, b, message, point);
            Send(b, a, message, point);
        }
        foreach (var (a, b) in contacts.Except(now))
        {
            Send(a, b, "OnCollisionExit2D", default);
            Send(b, a, "OnCollisionExit2D", default);
        }
        contacts = now;
    }

    private static float Middle(float a, float sizeA, float b, float sizeB) => (Math.Max(a - sizeA / 2, b - sizeB / 2) + Math.Min(a + sizeA / 2, b + sizeB / 2)) / 2;

    private static void Send(Component to, Component other, string message, Vector2 point)
    {
        foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            behaviour.Send(message, new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { point = point } } });
    }
}

public static class Time
{
    /// <summary>
    /// A fixed 0.02 seconds every frame, whereas in Update Unity gives the measured length of the
    /// last frame.
    /// </summary>
    public const float deltaTime = 0.02f;

    public static float time { get; internal set; }
}

public static class Input
{
    // Set by the host: the axes held, the buttons down this frame, the mouse in pixels.
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<string> buttonsDown = new();
    public static Vector3 mousePosition;

    /// <summary>
    /// An axis that was never set reads 0 here, where Unity throws for an axis the project does not
    /// define.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

    public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
}

public enum CursorLockMode { None, Locked, Confined }

public static class Cursor
{
    public static bool visible;
    public static CursorLockMode lockState;
}

public static class Application
{
    public static bool hasQuit { get; internal set; }

    public static void Quit() => hasQuit = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}
