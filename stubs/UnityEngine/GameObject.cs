// Stand-in for the Unity engine's GameObject: tag, layer, activation, components, the scene
// searches and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The constructor attaches the Transform or RectTransform before any other component, and
    /// transform reads components[0]; tag changes and activation changes are reported to the engine
    /// so that its searches stay current.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool asset;
        internal bool persistent;
        string objectTag = "Untagged";

        public int layer;

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            bool rect = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            Attach(t);
            Engine.Created(this);
            foreach (Type type in componentTypes)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return objectTag; }
            // Any string is accepted here, unlike Unity, which throws when the tag is not defined
            // in the project's tag list.
            set
            {
                Engine.Retag(this, objectTag, value);
                objectTag = value;
            }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool IsLive
        {
            get { return !destroyed && !transform.root.gameObject.asset; }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag)
            {
                return;
            }
            bool parentActive = transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy;
            if (!value && parentActive && IsLive)
            {
                Engine.Deactivating(this);
            }
            activeSelfFlag = value;
            Engine.Changed();
            if (value && parentActive && IsLive)
            {
                Engine.Activated(this);
            }
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.Changed();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Serializer.Prepare(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive || activeInHierarchy, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool parentActive, bool includeInactive, List<T> found)
        {
            bool active = parentActive && go.activeSelfFlag;
            if (!active && !includeInactive)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, active, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && !(found is Object o && !o))
                {
                    return found;
                }
            }
            return default(T);
        }

        public bool CompareTag(string tag)
        {
            return objectTag == tag;
        }

        /// <summary>
        /// Only an exact whole-name match is found here, unlike Unity, which treats a name
        /// containing slashes as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.ActiveObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Tagged(tag);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            if (!Engine.Send(this, methodName, value))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
