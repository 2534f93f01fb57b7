// Stand-in for the Unity engine, the host of these scripts: only the members that the scripts call,
// plus Engine, the one loop that plays the engine's part (Awake, Start, frames, invokes, coroutines).
// There is no physics or rendering: the host calls OnTriggerEnter / OnCollisionEnter itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Clones the object tree (names, tags, layers, children) and puts its root at that pose.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Copies only the transform tree with names, tags and layers, and every copy is
            // active; Unity's Instantiate also copies components and each object's active state.
            GameObject copy = Clone(original.transform, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Clone(Transform original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.gameObject.layer };
            copy.transform.position = original.position;
            copy.transform.rotation = original.rotation;
            copy.transform.parent = parent;
            foreach (Transform child in original.children)
            {
                Clone(child, copy.transform);
            }
            return copy;
        }

        public static T FindObjectOfType<T>()
        {
            // Checks only each object's own active flag; Unity also skips objects whose parent is
            // inactive.
            return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool value) { activeSelf = value; }

        public bool CompareTag(string value) { return tag == value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                // Awake and Start wait for the next Engine.Step, even on inactive objects. Unity
                // calls Awake within AddComponent when the object is active, and not on an
                // inactive one until it is activated.
                Engine.loading.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>This object's components first, then its children's, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Includes inactive children; Unity's GetComponentsInChildren without an argument
            // leaves them out.
            return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that matches nothing gives null here, while Unity throws for a tag not defined
            // in its tag list.
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    /// <summary>Holds world values: a parent's move doesn't carry its children.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.magnitude > 0)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        internal IEnumerable<Transform> Tree()
        {
            return new[] { this }.Concat(children.SelectMany(c => c.Tree()));
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) { Engine.Start(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.coroutines.RemoveAll(c => c.routine == routine); }
        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = method, due = Engine.now + time, rate = repeatRate });
        }
    }

    /// <summary>The host's loop: scene load, clock, invokes and coroutines.</summary>
    public static class Engine
    {
        internal class Invoke { public MonoBehaviour owner; public MethodInfo method; public float due, rate; }
        internal class Coroutine { public MonoBehaviour owner; public IEnumerator routine; public float due; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> loading = new List<MonoBehaviour>();
        internal static List<Invoke> invokes = new List<Invoke>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static float now;

        /// <summary>Unloads the scene so that another can be built.</summary>
        public static void Clear()
        {
            objects.Clear();
            loading.Clear();
            invokes.Clear();
            coroutines.Clear();
        }

        public static void Step(float deltaTime)
        {
            now += deltaTime;
            Time.deltaTime = deltaTime;
            MonoBehaviour[] loaded = loading.ToArray();
            loading.Clear();
            Call(loaded, "Awake");
            Call(loaded, "Start");
            foreach (Invoke invoke in invokes.ToArray())
            {
                if (invokes.Contains(invoke) && invoke.due <= now)
                {
                    invoke.due += invoke.rate;
                    invoke.method.Invoke(invoke.owner, null);
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && coroutine.due <= now)
                {
                    Resume(coroutine);
                }
            }
        }

        static void Call(MonoBehaviour[] behaviours, string name)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
        }

        internal static void Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
        }

        /// <summary>Runs up to the next yield: WaitForSeconds waits that long, anything else one frame.</summary>
        static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            // A yielded IEnumerator counts as a one-frame wait here, whereas Unity runs it as a
            // nested coroutine and waits for it to finish.
            coroutine.due = now + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Yaw about y, then pitch about x, so that z points along forward and y stays up.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            // A zero forward gives 0 / 0, so every component is NaN; Unity returns identity for a
            // zero vector.
            double yaw = Math.Atan2(forward.x, forward.z) / 2, pitch = -Math.Asin(forward.y / forward.magnitude) / 2;
            float sy = (float)Math.Sin(yaw), cy = (float)Math.Cos(yaw), sp = (float)Math.Sin(pitch), cp = (float)Math.Cos(pitch);
            return new Quaternion(cy * sp, sy * cp, -sy * sp, cy * cp);
        }
    }

    public class Animator : Component
    {
        public List<string> triggers = new List<string>();
        /// <summary>
        /// Only records the name in triggers, a list that Unity's Animator lacks; Unity sets the
        /// trigger parameter of its controller.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Button : Component { }
    public class Image : Component { }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Ads are a service that is not rebuilt: this keeps the namespace, and nothing calls it.</summary>
    public class Advertisement { }
}
