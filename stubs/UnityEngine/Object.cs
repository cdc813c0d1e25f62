// Stand-in for UnityEngine.Object: names, Unity's "== null" for destroyed objects, deferred Destroy,
// Instantiate, which clones an object with its children and components, and FindObjectsByType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum FindObjectsSortMode
    {
        None
    }

    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.gameObject != null ? c.gameObject.name : objectName;
            set
            {
                if (this is Component c && c.gameObject != null)
                    c.gameObject.name = value;
                else
                    objectName = value;
            }
        }

        public override string ToString() => name;

        public static implicit operator bool(Object o) => !IsNull(o);

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>The live components of type T on the scene's active objects.</summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object =>
            Host.Live<T>().ToArray();

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
                Host.ScheduleDestroy(obj, t);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Clone(original, position, rotation, parent);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, null, null, parent);

        private static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is not GameObject && original is not Component)
                return Copy(original, new Dictionary<object, object>());
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && from is not Transform)
                    CopyFields(from, pair.Value, map);
            clone.name = source.name + "(Clone)";
            // Placed before it wakes, as the engine does.
            clone.activeSelf = false;
            clone.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            else if (parent == null)
            {
                clone.transform.localPosition = source.transform.position;
                clone.transform.localRotation = source.transform.rotation;
            }
            clone.inScene = true;
            clone.activeSelf = source.activeSelf;
            Host.Refresh(clone);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name, false);
            map[source] = clone;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.activeSelf = source.activeSelf;
            Transform t = source.transform;
            if (t is RectTransform rect)
                clone.ReplaceTransform(new RectTransform { sizeDelta = rect.sizeDelta });
            clone.transform.localPosition = t.localPosition;
            clone.transform.localRotation = t.localRotation;
            clone.transform.localScale = t.localScale;
            map[t] = clone.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in t)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        private static Object Copy(Object original, Dictionary<object, object> map)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField], not [NonSerialized]), as
        /// Unity does; references into the cloned hierarchy point at the clones.</summary>
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) &&
                                      !field.IsNotSerialized && !field.IsInitOnly;
                    if (serialized)
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsSerializable && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            // A reference to a class without [Serializable], or to a delegate, is handed over as
            // the same object, so the clone shares it. Unity does not serialize such a field, so
            // its clone keeps the value its own constructor gave.
            return value;
        }
    }
}
