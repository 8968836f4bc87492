// Stand-in for the Unity engine's object model: objects, components, the hierarchy and its activity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>
        /// Only a GameObject can be destroyed in this stub; passing a component throws an invalid
        /// cast, while Unity destroys just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add(((GameObject)obj, t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        internal bool destroyed;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            all.Add(this);
            foreach (Type type in components.Where(type => type != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives null in this stub, while Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            // Awake runs here even when the object is inactive; Unity waits until the object first
            // becomes active.
            Engine.Call(component, "Awake");
            if (activeInHierarchy)
            {
                Engine.Call(component, "OnEnable");
            }
            return component;
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            if (!value && activeInHierarchy)
            {
                Send("OnDisable");
            }
            activeSelf = value;
            if (value && activeInHierarchy)
            {
                Send("OnEnable");
            }
        }

        internal void Send(string method)
        {
            foreach (Component component in components.ToArray())
            {
                Engine.Call(component, method);
            }
            foreach (Transform child in transform.children.Where(child => child.gameObject.activeSelf).ToArray())
            {
                child.gameObject.Send(method);
            }
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Send("OnDisable");
            }
            foreach (Transform part in GetComponentsInChildren<Transform>(true))
            {
                part.gameObject.destroyed = true;
                all.Remove(part.gameObject);
            }
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>
        /// This stub searches inactive parents too; Unity skips inactive objects unless asked to
        /// include them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform part = transform; part != null; part = part.parent)
            {
                T component = part.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool startCalled;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Vector3 worldPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 eulerAngles => rotation.eulerAngles;

        // Plain: a child keeps its own world rotation, so local and world rotation are one.
        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 move = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                {
                    child.position += move;
                }
            }
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers);
        }
    }

    public class RectTransform : Transform
    {
    }
}
