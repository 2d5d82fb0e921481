// Stand-in for the Unity engine: UnityEngine.Object (name, fake-null, Instantiate with re-pointed references, Destroy, FindObject(s)OfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed, queued;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;
        internal virtual bool Alive => !destroyed;
        internal virtual Object CopyAsset() { var o = (Object)MemberwiseClone(); o.destroyed = o.queued = false; return o; }

        // Unity's fake null: a destroyed object (or a component of a destroyed or missing GameObject) equals null.
        public static implicit operator bool(Object exists) => exists is not null && exists.Alive;
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !x, yNull = !y;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => (other is null || other is Object) && this == (Object)other;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

        public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj);
        public static void DestroyImmediate(Object obj) { if (obj) EngineLoop.DestroyNow(obj); }

        public static T FindObjectOfType<T>() where T : Object => (T)EngineLoop.FindAll(typeof(T)).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => EngineLoop.FindAll(typeof(T)).Cast<T>().ToArray();
    }

    // Instantiate: clones the object tree, copies every field, and re-points references into the tree at the clone's parts.
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                var copy = original.CopyAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(source, null, map, pairs);
            foreach (var p in pairs)
            {
                if (p.Key is Behaviour b) ((Behaviour)p.Value).enabledFlag = b.enabledFlag;
                // Unity's Instantiate copies only serialized fields, so private fields without
                // SerializeField start at their defaults there; here every field is copied.
                foreach (var f in Fields(p.Key.GetType())) f.SetValue(p.Value, Value(f.GetValue(p.Key), map));
            }
            root.name = source.name + "(Clone)";
            if (position.HasValue) { root.tr.localPos = position.Value; root.tr.localRot = rotation.Value; }
            EngineLoop.roots.Add(root);
            EngineLoop.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var d = new GameObject(s.name, false) { activeFlag = s.activeFlag, layerValue = s.layerValue, blank = s.blank, blankLevel = s.blankLevel };
            map[s] = d;
            map[s.tr] = d.tr;
            d.tr.localPos = s.tr.localPos; d.tr.localRot = s.tr.localRot; d.tr.localScl = s.tr.localScl;
            if (parent is not null) { d.tr.parentT = parent; parent.children.Add(d.tr); }
            foreach (var c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = d;
                d.comps.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var ch in s.tr.children) CloneTree(ch.go, d.tr, map, pairs);
            return d;
        }

        // Every instance field declared below the engine's own base classes, any visibility.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                list.AddRange(t.GetFields(Declared));
            return fieldCache[type] = list.ToArray();
        }

        // References into the original tree go to the clone's counterparts; arrays, lists, dictionaries and the
        // game's own [Serializable] classes are copied (not shared); other values are kept as they are.
        static object Value(object v, Dictionary<object, object> map)
        {
            if (v is null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var known)) return known;
            if (v is Object) return v;
            if (v is Delegate d)
            {
                Delegate r = null;
                foreach (var x in d.GetInvocationList())
                    r = Delegate.Combine(r, x.Target is not null && map.TryGetValue(x.Target, out var t) ? Delegate.CreateDelegate(x.GetType(), t, x.Method) : x);
                return r;
            }
            var type = v.GetType();
            if (v is Array a && a.Rank == 1)
            {
                var n = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map), i);
                return n;
            }
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                var n = Activator.CreateInstance(type);
                map[v] = n;
                if (n is IDictionary nd) foreach (DictionaryEntry e in (IDictionary)v) nd[Value(e.Key, map)] = Value(e.Value, map);
                else foreach (var x in (IList)v) ((IList)n).Add(Value(x, map));
                return n;
            }
            // Unity deep-copies Serializable classes from any assembly; here only those from this
            // assembly are copied, and others stay shared with the original.
            if (type.Assembly == typeof(Object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var n = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = n;
                for (var t = type; t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(Declared)) f.SetValue(n, Value(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }
}
