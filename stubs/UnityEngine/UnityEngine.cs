// A plain stand-in for the Unity engine, which can't be had here: only the members that the
// scripts in src/, the example and the tests call. Whatever drives the frames sets Time and Input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Compares exactly, whereas Unity's Vector3 == treats vectors within a very small distance
        /// of each other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    }

    // The stand-in draws no screen, so a label's place is not kept.
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        // A destroyed GameObject leaves the scene at once.
        public static void Destroy(Object obj) => GameObject.scene.Remove(obj as GameObject);
    }

    public class Material : Object
    {
    }

    public class GameObject : Object
    {
        // Every GameObject not destroyed.
        public static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        // Calls the named parameterless method on each of the object's scripts.
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                // Only public methods are looked up, and an object where no script has the method
                // is passed over silently; Unity's SendMessage also reaches non-public methods and
                // by default logs an error when nothing receives the message.
                component.GetType().GetMethod(methodName, Type.EmptyTypes)?.Invoke(component, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name => gameObject.name;
        public Transform transform => gameObject.transform;
        public Renderer renderer => GetComponent<Renderer>();

        public T GetComponent<T>() where T : Component => (T)gameObject.GetComponent(typeof(T));
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class MonoBehaviour : Component
    {
    }

    // A box of the transform's localScale centred on its position.
    public class BoxCollider : Component
    {
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(origin, direction, out _, maxDistance);

        // The nearest box collider that the ray enters within maxDistance; a box that the ray
        // starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            float length = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            float[] from = { origin.x, origin.y, origin.z };
            float[] along = { direction.x / length, direction.y / length, direction.z / length };
            foreach (GameObject g in GameObject.scene)
            {
                if (g.GetComponent(typeof(BoxCollider)) == null)
                {
                    continue;
                }
                Vector3 c = g.transform.position, s = g.transform.localScale;
                float[] centre = { c.x, c.y, c.z }, half = { s.x / 2, s.y / 2, s.z / 2 };
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float low = centre[i] - half[i] - from[i], high = centre[i] + half[i] - from[i];
                    if (along[i] == 0)
                    {
                        if (low > 0 || high < 0)
                        {
                            leave = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = low / along[i], t2 = high / along[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= leave && enter <= maxDistance && enter < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { transform = g.transform, distance = enter };
                }
            }
            return hitInfo.transform != null;
        }
    }

    public static class Input
    {
        // The device's tilt and touch.
        public static Vector3 acceleration;
        public static bool touch;

        public static bool GetMouseButton(int button) => button == 0 && touch;
    }

    public static class Time
    {
        public static float time;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class GUI
    {
        /// <summary>
        /// Writes the text to the console as one line and ignores the rect, where Unity draws the
        /// label on screen.
        /// </summary>
        public static void Label(Rect position, string text) => Console.WriteLine(text);
    }
}
