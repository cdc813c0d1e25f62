// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the life cycle (run by Host),
// coroutines and Invoke by method name.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public bool CompareTag(string value) => gameObject.tag == value;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value)
                    return;
                enabledField = value;
                if (gameObject != null)
                    Host.Refresh(gameObject);
            }
        }

        public bool isActiveAndEnabled => enabledField && gameObject != null && gameObject.activeInHierarchy;
    }

    /// <summary>Returned by StartCoroutine; yielding it waits for that coroutine to end.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal IEnumerator routine;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            this.owner = owner;
            this.methodName = methodName;
            this.routine = routine;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enabledCalled;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, null, routine);

        /// <summary>
        /// A name with no matching method makes StartCoroutine return null here without the error
        /// Unity logs, and the same happens when the object is inactive.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value = null) =>
            Host.StartCoroutine(this, methodName, (IEnumerator)Host.Call(this, methodName, value));

        public void StopCoroutine(string methodName) => Host.StopCoroutines(this, c => c.methodName == methodName);


        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);

        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
    }
}
