// Stand-in for the Unity engine (UnityEngine): game objects, components and their lifecycle, as the
// gameplay scripts use them. Not Unity's code; members marked "host side" are not Unity API.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Host.Wake(this);
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>Finds an object that is active in the hierarchy by its name.</summary>
        public static GameObject Find(string name)
        {
            return Host.objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>Calls the named method, private ones included, on every script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A name that no script has is skipped silently here, while Unity by default logs a
            // no-receiver error.
            foreach (MonoBehaviour script in components.FindAll(c => c is MonoBehaviour))
            {
                script.Call(methodName, value);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }

        internal void Call(string method, object argument = null)
        {
            MethodInfo found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
            {
                object[] arguments = found.GetParameters().Length == 0 ? null : new[] { argument };
                found.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// These are separate fields, and setting parent moves nothing; in Unity, position and
        /// localPosition are two views of one placement, linked through the parent.
        /// </summary>
        public Vector3 localPosition, position, eulerAngles;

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

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator *(Vector3 vector, float factor)
        {
            return new Vector3(vector.x * factor, vector.y * factor, vector.z * factor);
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Only a stored value; nothing here moves the transform by it, unlike Unity's Rigidbody,
        /// whose physics moves the body.
        /// </summary>
        public Vector3 velocity;
    }

    public class Collider : Component
    {
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000, nearClipPlane = 0.3f;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Stops playback; the stand-in plays no animation, so there is nothing to stop.</summary>
        public void Stop()
        {
        }
    }
}
