// Stand-in for UnityEngine.GameObject: name, tag, layer, active state in the hierarchy, components,
// lookups by name and tag, and SendMessage, which reaches private and inherited methods.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        /// <summary>False for a prefab: a root kept out of the scene, whose scripts never run.</summary>
        internal bool inScene;

        private string tagField = "Untagged";

        public string tag
        {
            get => tagField;
            // Any string is accepted as a tag here, while Unity throws for a tag that the project
            // does not define.
            set
            {
                Host.Retag(this, tagField, value);
                tagField = value;
            }
        }
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components)
            {
                if (type == typeof(RectTransform))
                    ReplaceTransform(new RectTransform());
                else
                    AddComponent(type);
            }
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            Attach(new Transform());
            Host.Register(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public bool activeSelf
        {
            get => activeSelfField;
            internal set => activeSelfField = value;
        }

        public bool activeInHierarchy =>
            !destroyed && activeSelfField && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
                return;
            activeSelfField = value;
            Host.Refresh(this);
        }

        public bool CompareTag(string value) => tag == value;

        internal void Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
                transform = t;
            components.Add(component);
            Host.Register(component);
        }

        internal void ReplaceTransform(RectTransform rect)
        {
            Transform old = transform;
            components.Remove(old);
            Attach(rect);
            components.Remove(rect);
            components.Insert(0, rect);
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Host.Refresh(this);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) =>
            components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeSelf)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
                Collect(child.gameObject, includeInactive, found);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed)
                    received |= Host.Message(mb, methodName, value);
            // The engine logs an error for a message that no script receives.
            if (!received && options == SendMessageOptions.RequireReceiver)
                throw new MissingMethodException($"SendMessage {methodName} has no receiver on {name}");
        }

        /// <summary>Finds an active object in the scene by name, or by a path of names.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in Host.Objects())
            {
                if (go.name != path[path.Length - 1] || !go.activeInHierarchy)
                    continue;
                Transform t = go.transform;
                bool matches = true;
                for (int i = path.Length - 2; i >= 0 && matches; i--)
                {
                    t = t.parent;
                    matches = t != null && t.name == path[i];
                }
                if (matches && (!name.StartsWith("/") || t.parent == null))
                    return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag with no objects gives an empty array here, and the first-match search gives null,
        /// even for a tag the project does not define, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.Tagged(tag).Where(go => go.activeInHierarchy).ToArray();
    }
}
