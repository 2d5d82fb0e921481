// Stand-in for the Unity engine: GameObject and Transform (object tree, activation, components, Find, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal readonly Transform tr;
        internal bool activeFlag = true, dying, blank, template;
        internal int blankLevel, layerValue;

        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) EngineLoop.AddComponent(this, t);
        }
        internal GameObject(string name, bool root)
        {
            this.name = name;
            tr = new Transform { go = this };
            comps.Add(tr);
            if (root) EngineLoop.roots.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && !dying && !destroyed && (tr.parentT is null ? !template : tr.parentT.go.activeInHierarchy);
        public int layer { get { return layerValue; } set { layerValue = value; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            if (before != activeInHierarchy) EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)EngineLoop.AddComponent(this, typeof(T));
        public T GetComponent<T>() => (T)(object)(Find(typeof(T)) ?? EngineLoop.AnswerBlank(this, typeof(T)));
        public T GetComponentInChildren<T>() => (T)(object)(FindInChildren(typeof(T)) ?? EngineLoop.AnswerBlank(this, typeof(T)));
        public T[] GetComponentsInChildren<T>() => Collect<T>(false);

        public static GameObject Find(string name)
        {
            if (!name.Contains('/'))
                return EngineLoop.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            var starts = name.StartsWith("/") ? EngineLoop.roots.ToList() : EngineLoop.AllObjects();
            foreach (var s in starts.Where(g => g.name == parts[0]))
            {
                var t = parts.Length == 1 ? s.tr : s.tr.Child(string.Join("/", parts.Skip(1)), false);
                if (t is not null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        public void SendMessage(string methodName) => EngineLoop.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => EngineLoop.Send(this, methodName, null, false, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => EngineLoop.Send(this, methodName, value, true, options);

        internal Component Find(Type t) => comps.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        internal Component FindInChildren(Type t)
        {
            if (!activeInHierarchy) return null;
            var c = Find(t);
            foreach (var ch in tr.children) c ??= ch.go.FindInChildren(t);
            return c;
        }
        internal T[] Collect<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var g in EngineLoop.Collect(this, new List<GameObject>()))
                if (includeInactive || g.activeInHierarchy) list.AddRange(g.comps.Where(c => !c.destroyed).OfType<T>());
            return list.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos, localScl = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;

        internal Transform() { }

        // Plain values: world position is the parent's position plus the local one (no rotation or scale).
        public Transform parent { get { return parentT; } set { EngineLoop.SetParent(this, value); } }
        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 position
        {
            get { return parentT is null ? localPos : Vector3.Add(parentT.position, localPos, 1); }
            set { localPos = parentT is null ? value : Vector3.Add(value, parentT.position, -1); }
        }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        /// <summary>
        /// Unity's rotation is the world rotation, combined with every parent's rotation; here it
        /// is always the local value, whatever the parents are.
        /// </summary>
        public Quaternion rotation { get { return localRot; } set { localRot = value; } }
        /// <summary>
        /// Unity's TransformPoint also applies this transform's rotation and scale; here the point
        /// is only offset by the world position.
        /// </summary>
        public Vector3 TransformPoint(Vector3 position) => Vector3.Add(this.position, position, 1);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void DetachChildren() { foreach (var c in children.ToArray()) c.parent = null; }
        public Transform FindChild(string n) => Child(n, true);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>
        /// On a root object this does nothing here, while Unity reorders it among the scene's root
        /// objects.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            var list = parentT is not null ? parentT.children : null;
            if (list is null) return;
            EngineLoop.RemoveRef(list, this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        // Path lookup among children by name; a blank object answers a missing child with a blank one.
        internal Transform Child(string path, bool answerBlank)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                var next = t.children.FirstOrDefault(c => c.go.name == part);
                if (next is null && answerBlank && t.go.blank) next = EngineLoop.BlankChild(t.go, part, true).tr;
                if (next is null) return null;
                t = next;
            }
            return t;
        }
    }
}
