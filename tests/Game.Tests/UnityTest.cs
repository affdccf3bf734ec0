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
        /// <summary>
        /// Roots by name, cleared for each test so that no test finds another's objects.
        /// </summary>
        static readonly Dictionary<string, GameObject> s_roots = new Dictionary<string, GameObject>();

        /// <summary>The errors and exceptions logged while the test runs (Unity logs an exception in a message and goes on).</summary>
        protected readonly List<string> Errors = new List<string>();

        protected UnityTest() { PlayerLoop.Reset(); s_roots.Clear(); Application.logMessageReceived += OnLog; }

        /// <summary>
        /// Unsubscribes so later tests' logs do not land in this instance's Errors.
        /// </summary>
        public virtual void Dispose() { Application.logMessageReceived -= OnLog; PlayerLoop.Reset(); }

        void OnLog(string text, string trace, LogType type) { if (type == LogType.Error || type == LogType.Exception) Errors.Add(text); }

        /// <summary>Finds or creates the object at a path such as "Root/Panel/Label", inactive objects included.</summary>
        protected static GameObject Obj(string path)
        {
            string[] parts = path.Split('/');
            GameObject go;
            // A destroyed root still in the map tests false through Unity's object comparison and
            // is created again.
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

        /// <summary>An atlas holding sprites of the given names, as an NGUI atlas asset does.</summary>
        protected static UIAtlas Atlas(params string[] names)
        {
            var atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            foreach (string n in names) atlas.spriteList.Add(new UISpriteData { name = n });
            return atlas;
        }

        /// <summary>A click from the host, as NGUI's camera sends it.</summary>
        protected static void Click(GameObject go)
        {
            // Press, release, then click, in the order NGUI's camera sends them.
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
        }

        /// <summary>Offline (no lobby, the game's own local server) or online: iG_cmdSender decides it once, when the process first touches it.</summary>
        protected static void LocalMode(bool local)
        {
            // Sets the private field on the singleton by reflection. The name must match the field
            // in iG_cmdSender.
            typeof(iG_cmdSender).GetField("m_bUseLocal", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(iG_cmdSender.Instance, local);
        }

        protected static void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.Frame(); }
    }
}
