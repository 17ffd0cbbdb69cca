// A plain stand-in for the Unity engine, its UI and TextMesh Pro, which these machines lack: only
// the members that the scripts in src/ and the start in example/ call. It draws nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the object, its components with their field values, and its children, under parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Unlike Unity, which appends "(Clone)" to a copy's name, this stub keeps the original
            // name. The quest toggles are looked up by that name.
            GameObject copy = original.Copy();
            copy.transform.parent = parent;
            return copy;
        }
    }

    public class GameObject : Object
    {
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here. Unity gives non-UI objects a plain
            // Transform.
            AddComponent<RectTransform>();
        }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        /// <summary>
        /// Unity calls Awake on a new MonoBehaviour inside AddComponent, but this stub calls
        /// nothing, so callers send Awake themselves.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Looks at the object itself first, then its children.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.Cast<Transform>().Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Calls the named method, with the value, on each script of this GameObject.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components)
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A GameObject with no matching method is skipped silently. Unity's default
                // SendMessage logs an error when nothing receives the message.
                if (method != null)
                    method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        internal GameObject Copy()
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.Select(c => c.Copy(copy)).ToList();
            foreach (Transform child in transform)
            {
                child.gameObject.Copy().transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }

        internal virtual Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// Unlike Unity, where position is the world position and follows the parent, here it is a
        /// plain field that changing the parent leaves alone.
        /// </summary>
        public Vector3 position;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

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

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }

        internal override Component Copy(GameObject owner)
        {
            Transform copy = (Transform)base.Copy(owner);
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect
        {
            get { return new Rect { height = sizeDelta.y }; }
        }
    }

    public struct Rect
    {
        public float height;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.Error.WriteLine(message);
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// The clipboard, kept in memory.
        /// </summary>
        public static string systemCopyBuffer { get; set; }
    }

    public class TextEditor
    {
        public string text;
        string selected;

        public void SelectAll()
        {
            selected = text;
        }

        public void Copy()
        {
            GUIUtility.systemCopyBuffer = selected;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent<T>
    {
        UnityAction<T> listeners;

        public void AddListener(UnityAction<T> call)
        {
            listeners += call;
        }

        public void Invoke(T arg)
        {
            listeners?.Invoke(arg);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
    }

    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        /// <summary>
        /// A change fires onValueChanged, as a click does.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override Component Copy(GameObject owner)
        {
            Toggle copy = (Toggle)base.Copy(owner);
            copy.onValueChanged = new UnityEvent<bool>();
            return copy;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
        public float fontSize;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text;
    }
}
