using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Base of the tests: a clean engine stand-in, the scene objects a test builds, and host clicks.</summary>
    public abstract class UnityTest : IDisposable
    {
        static readonly Dictionary<string, GameObject> s_roots = new Dictionary<string, GameObject>();

        protected UnityTest() { PlayerLoop.Reset(); s_roots.Clear(); }

        public virtual void Dispose() { PlayerLoop.Reset(); }

        /// <summary>Finds or creates the object at a path such as "Root/Panel/Label", inactive objects included.</summary>
        protected static GameObject Obj(string path)
        {
            string[] parts = path.Split('/');
            GameObject go;
            if (!s_roots.TryGetValue(parts[0], out go) || !go) s_roots[parts[0]] = go = new GameObject(parts[0]);
            for (int i = 1; i < parts.Length; i++)
            {
                Transform t = go.transform.Find(parts[i]);
                if (t == null)
                {
                    t = new GameObject(parts[i]).transform;
                    t.parent = go.transform;
                }
                go = t.gameObject;
            }
            return go;
        }

        protected static T Add<T>(string path) where T : Component { return Obj(path).AddComponent<T>(); }

        /// <summary>A click from the host, as NGUI's camera sends it.</summary>
        protected static void Click(GameObject go)
        {
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
        }

        protected static void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.Frame(); }
    }
}
