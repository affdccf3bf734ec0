// Stand-in for the Unity engine: UnityEngine.Object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;
        internal bool m_dontDestroy;

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { return other is Object && this == (Object)other; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null), yNull = ReferenceEquals(y, null);
            if (xNull && yNull) return true;
            if (yNull) return x.m_destroyed;
            if (xNull) return y.m_destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        internal virtual void DestroyNow() { m_destroyed = true; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t <= 0f) PlayerLoop.s_destroyQueue.Add(obj);
            else PlayerLoop.AddTimer(Time.time + t, () => { if (obj) PlayerLoop.s_destroyQueue.Add(obj); });
        }

        public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }
        /// <summary>
        /// The flag is ignored and the object is destroyed either way, while Unity refuses to
        /// destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (!target) return;
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
            target.m_dontDestroy = true;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, null, null, parent); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation, null); }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                Object copy = (Object)CopyFields(original, (Object)Activator.CreateInstance(original.GetType(), true), null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = srcGo.CloneTree(map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            clone.name = srcGo.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            clone.ActivateTree();
            return original is GameObject ? (Object)clone : map[original];
        }

        static object CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly;
                    // Fields declared in UnityEngine types are skipped, so settings of built-in
                    // components, such as a Light's intensity or a BoxCollider's size, keep their
                    // defaults on the clone, while Unity copies them.
                    if (!serialized || t.Namespace == "UnityEngine") continue;
                    // Only Objects in the cloned tree, arrays and generic lists get new values; an
                    // instance of a plain serializable class is shared by original and clone,
                    // while Unity gives the clone its own copy.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            return to;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (o != null && map != null && map.TryGetValue(o, out mapped)) return mapped;
            Array a = value as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in PlayerLoop.s_objects.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c) && c) found.Add(c);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
}
