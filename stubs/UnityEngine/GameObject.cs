// Stand-in for the Unity engine: UnityEngine.GameObject, the object tree and its messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_building;
        readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            PlayerLoop.s_objects.Add(this);
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag, while Unity throws when the tag is not defined in its
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any integer is stored, while Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_building || m_destroyed) return false;
                Transform p = m_transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            ChangeHierarchy(() => m_activeSelf = value);
        }

        [Obsolete] public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in m_transform.ChildComponents<Transform>(true)) t.gameObject.SetActive(state);
        }

        internal void ChangeHierarchy(Action change)
        {
            var tree = new List<GameObject>();
            Collect(tree);
            var before = tree.ConvertAll(g => g.activeInHierarchy);
            change();
            for (int i = 0; i < tree.Count; i++)
                if (tree[i].activeInHierarchy != before[i]) tree[i].OnActiveChanged(!before[i]);
        }

        internal void Collect(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform c in m_transform.m_children.ToArray()) c.gameObject.Collect(tree);
        }

        void OnActiveChanged(bool nowActive)
        {
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb) continue;
                if (nowActive) PlayerLoop.AwakeAndEnable(mb);
                else PlayerLoop.Disable(mb, true);
            }
        }

        internal void ActivateTree()
        {
            var tree = new List<GameObject>();
            Collect(tree);
            foreach (GameObject g in tree) g.m_building = false;
            foreach (GameObject g in tree) if (g.activeInHierarchy) g.OnActiveChanged(true);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var go = new GameObject(name);
            go.m_building = true;
            go.m_activeSelf = m_activeSelf;
            go.tag = tag;
            go.layer = layer;
            map[this] = go;
            map[m_transform] = go.m_transform;
            go.m_transform.localPosition = m_transform.localPosition;
            go.m_transform.localRotation = m_transform.localRotation;
            go.m_transform.localScale = m_transform.localScale;
            foreach (Component c in m_components)
            {
                if (c is Transform) continue;
                Component copy = go.AddComponent(c.GetType());
                if (c is Behaviour) ((Behaviour)copy).m_enabled = ((Behaviour)c).m_enabled;
                map[c] = copy;
            }
            foreach (Transform child in m_transform.m_children)
            {
                GameObject cc = child.gameObject.CloneTree(map);
                cc.m_transform.SetParent(go.m_transform, false);
            }
            return go;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (activeInHierarchy) ChangeHierarchy(() => m_activeSelf = false);
            foreach (Transform c in m_transform.m_children.ToArray()) c.gameObject.DestroyNow();
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_awoken) PlayerLoop.Send(mb, "OnDestroy", null, false);
                c.m_destroyed = true;
            }
            if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
            PlayerLoop.s_objects.Remove(this);
            m_destroyed = true;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy) PlayerLoop.AwakeAndEnable(mb);
            return c;
        }

        public Component AddComponent(string className)
        {
            Type t = PlayerLoop.FindType(className);
            if (t == null || !typeof(Component).IsAssignableFrom(t))
            {
                Debug.LogError("AddComponent asking for invalid type " + className);
                return null;
            }
            return AddComponent(t);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components) if (c.GetType().Name == type && !c.m_destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

        public Component[] GetComponents(Type type)
        {
            return m_components.FindAll(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
        }

        public T GetComponentInChildren<T>() { return m_transform.ChildComponent<T>(); }
        public Component GetComponentInChildren(Type type) { return m_transform.ChildComponent(type); }
        public T[] GetComponentsInChildren<T>() { return m_transform.ChildComponents<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_transform.ChildComponents<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_transform.ChildComponents(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_transform.ParentComponent<T>(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        bool Receive(string methodName, object value)
        {
            bool received = false;
            if (!activeInHierarchy) return false;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour && c) received |= PlayerLoop.Send((MonoBehaviour)c, methodName, value, true);
            return received;
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            var tree = new List<GameObject>();
            Collect(tree);
            bool received = false;
            foreach (GameObject g in tree) received |= g.Receive(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = m_transform; t != null; t = t.parent) received |= t.gameObject.Receive(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            PlayerLoop.CheckMainThread("Find");
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in PlayerLoop.s_objects)
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (rooted && go.m_transform.parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.m_transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, and so null from the single-object
            // lookups, while Unity throws for a tag that is not defined.
            return PlayerLoop.s_objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
