// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines) and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool removing;

        internal override bool Alive => !destroyed && go is not null && !go.destroyed;
        internal override string GetName() => go is null ? base.GetName() : go.name;
        internal override void SetName(string value) { if (go is null) base.SetName(value); else go.name = value; }

        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>()
        {
            for (var t = go.tr; t is not null; t = t.parentT)
                if (t.go.activeInHierarchy && t.go.Find(typeof(T)) is Component c) return (T)(object)c;
            // When no parent has the component, a blank object answers by adding it; Unity returns
            // null.
            return (T)(object)EngineLoop.AnswerBlank(go, typeof(T));
        }
        public T[] GetComponents<T>() => go.comps.FindAll(c => !c.destroyed && c is T).ConvertAll(c => (T)(object)c).ToArray();
        public T[] GetComponentsInChildren<T>() => go.Collect<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.Collect<T>(includeInactive);
        public void BroadcastMessage(string methodName) => EngineLoop.Broadcast(go, methodName, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => EngineLoop.Broadcast(go, methodName, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour b) EngineLoop.Sync(b);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && go is not null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live, listed;
        internal List<Coroutine> routines;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineLoop.Pick(GetType(), methodName, value, value is not null);
            if (m is null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return EngineLoop.StartRoutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => EngineLoop.StopRoutines(this, methodName);
        public void StopAllCoroutines() => EngineLoop.StopRoutines(this, null);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutine waitFor;
        internal List<Coroutine> waiters;
        internal double until;
        internal int resumeFrame;
        internal bool endOfFrame, done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
