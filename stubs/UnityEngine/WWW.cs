// Stand-in for the Unity engine: UnityEngine.WWW over local files (file:// URLs and plain paths); there is no network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Reads the local file inside the constructor, so isDone is true at once, unlike Unity's
    /// download, which runs asynchronously. Http and https URLs only set an error, and post data or
    /// forms are ignored.
    /// </summary>
    public class WWW : IDisposable
    {
        readonly byte[] m_bytes = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            if (url == null) { error = "URL is null"; return; }
            if (url.StartsWith("http://") || url.StartsWith("https://")) { error = "Couldn't resolve host: there is no network"; return; }
            string path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : url;
            try { m_bytes = File.ReadAllBytes(path); }
            catch (Exception e) { if (!IsArtOrSound(path)) error = "Couldn't open file " + path + ": " + e.Message; }
        }

        // missing art and sound read as blank placeholders, as Resources.Load gives them
        static bool IsArtOrSound(string path) { return Array.IndexOf(new[] { ".png", ".jpg", ".ogg", ".wav", ".mp3" }, Path.GetExtension(path).ToLowerInvariant()) >= 0; }

        public WWW(string url, byte[] postData) : this(url) { }
        public WWW(string url, WWWForm form) : this(url) { }

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public int bytesDownloaded { get { return m_bytes.Length; } }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return DecodeText(m_bytes); } }
        public Texture2D texture { get { return new Texture2D { name = url }; } }
        public AudioClip audioClip { get { return GetAudioClip(false); } }
        public AssetBundle assetBundle { get { return error == null ? new AssetBundle { name = Path.GetFileNameWithoutExtension(url) } : null; } }

        public AudioClip GetAudioClip(bool threeD) { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        public void Dispose() { }

        internal static string DecodeText(byte[] data)
        {
            int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, bom, data.Length - bom);
        }
    }

    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }
        public void AddField(string fieldName, int i) { }
    }
}
