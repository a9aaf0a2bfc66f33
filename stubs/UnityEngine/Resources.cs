// Stand-in for UnityEngine.Resources and the assets it loads: text files become TextAssets, views (.prefab) become
// prefab GameObjects, and art, sound and animation are blank placeholder objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }
    public class Texture : Object { public int width { get; set; } public int height { get; set; } public FilterMode filterMode { get; set; } }
    public enum TextureWrapMode { Repeat, Clamp }
    public class Texture2D : Texture
    {
        byte[] m_Data = new byte[0];
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() { }
        public TextureWrapMode wrapMode { get; set; }
        // No pixels are kept: an image file is kept as it came, and its size read from a PNG header.
        public bool LoadImage(byte[] data)
        {
            m_Data = data;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            // Returns true for any data, and only a PNG header changes the size. Unity decodes PNG
            // or JPG and returns false for data it cannot load.
            return true;
        }
        /// <summary>
        /// Gives back the bytes last loaded, in their own format, or an empty array for a texture
        /// made by size. Unity encodes the texture's pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return m_Data; }
    }
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Color[] colors { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public void Clear() { vertices = null; colors = null; uv = null; triangles = null; }
    }
    public class AudioClip : Object { public float length { get; set; } }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExt = { ".txt", ".csv", ".xml", ".json", ".bytes" };
        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            Object o;
            if (s_Cache.TryGetValue(key, out o) && o) return o;
            o = Find(path, type);
            if (o != null) s_Cache[key] = o;
            return o;
        }

        static Object Find(string path, Type type)
        {
            string basePath = Path.Combine(Engine.DataPath, "Resources", path.Replace('\\', '/'));
            string name = Path.GetFileName(path);
            bool wantsGo = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsGo && File.Exists(basePath + ".prefab"))
            {
                GameObject go = ViewFile.Load(basePath + ".prefab").Build()[0];
                if (type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in s_TextExt)
                    if (File.Exists(basePath + ext)) return new TextAsset(name, File.ReadAllBytes(basePath + ext));
            // Where Unity returns null for a path with no asset, this stub returns a new blank
            // object of the asked type.
            if (type != typeof(Object) && typeof(Object).IsAssignableFrom(type) && !wantsGo && type != typeof(TextAsset))
            {
                // art, sound and animation are not part of this build: a blank placeholder stands for each
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
