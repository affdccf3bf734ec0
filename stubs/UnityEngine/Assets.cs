// Stand-in for the Unity engine: the asset types. Art and sound are blank placeholders named after their path.
using System;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 2;
        public int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; name = source.name; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Shader shader { get; set; }
        /// <summary>
        /// Only _Color is kept here; Unity's material sets any color property its shader has.
        /// </summary>
        public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
        public void SetTexture(string propertyName, Texture value) { if (propertyName == "_MainTex") mainTexture = value; }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text { get { return WWW.DecodeText(bytes); } }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int frequency { get { return 44100; } }
        public int channels { get { return 2; } }
        public int samples { get { return (int)(length * frequency); } }
        [Obsolete] public bool isReadyToPlay { get { return true; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>A bundle read from a file: its assets are blank placeholders named after what is asked.</summary>
    public class AssetBundle : Object
    {
        Object m_mainAsset;

        public Object mainAsset { get { return m_mainAsset ?? (m_mainAsset = Resources.Placeholder(typeof(GameObject), name)); } }
        public Object Load(string assetName) { return Load(assetName, typeof(GameObject)); }
        public Object Load(string assetName, Type type) { return Resources.Placeholder(type, assetName); }
        public AssetBundleRequest LoadAsync(string assetName, Type type) { return new AssetBundleRequest { asset = Load(assetName, type) }; }
        public Object[] LoadAll() { return new[] { mainAsset }; }
        /// <summary>
        /// Always true here; Unity checks whether the bundle holds that asset.
        /// </summary>
        public bool Contains(string assetName) { return true; }
        public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects && m_mainAsset != null) m_mainAsset.m_destroyed = true; }
    }
}
