// Stand-in for Unity's UnityEngine.Resources and TextAsset: loads from the folder Resources.RootPath
// (a copy of src/Resources): TextAsset from <path>.xml/.txt, GameObject from a stand-in prefab file
// <path>.prefab (else a blank placeholder), any other asset a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private string mText = "";

        public TextAsset(string text)
        {
            mText = text;
        }

        public string text
        {
            get { return mText; }
        }

        public override string ToString()
        {
            return mText;
        }
    }

    public static class Resources
    {
        public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Loaded assets by path; a path loads one asset per type, as Unity keeps one asset object.
        private static readonly Dictionary<string, List<Object>> sCache = new Dictionary<string, List<Object>>();

        internal static void ClearCache()
        {
            sCache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            List<Object> cached;
            if (!sCache.TryGetValue(path, out cached))
            {
                cached = new List<Object>();
                sCache[path] = cached;
            }
            foreach (Object asset in cached)
            {
                if (asset != null && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            }
            Object result = LoadUncached(path, systemTypeInstance);
            if (result != null) cached.Add(result);
            return result;
        }

        private static string FilePath(string path, string extension)
        {
            return Path.Combine(RootPath, path.Replace('/', Path.DirectorySeparatorChar) + extension);
        }

        private static Object LoadUncached(string path, Type type)
        {
            string lastSegment = path.Substring(path.LastIndexOf('/') + 1);
            bool anyType = type == typeof(Object);
            if (anyType || type == typeof(GameObject))
            {
                string prefab = FilePath(path, ".prefab");
                if (File.Exists(prefab)) return PrefabFile.Load(prefab, lastSegment);
            }
            if (anyType || type == typeof(TextAsset))
            {
                foreach (string ext in new string[] { ".xml", ".txt" })
                {
                    string file = FilePath(path, ext);
                    if (File.Exists(file))
                    {
                        TextAsset asset = new TextAsset(File.ReadAllText(file));
                        asset.name = lastSegment;
                        return asset;
                    }
                }
                if (!anyType) return null;
            }
            // With no matching file, a GameObject or untyped request still gets a blank object,
            // and other asset types get a placeholder below, whereas Unity's Resources.Load
            // returns null when the path has no asset.
            if (anyType || type == typeof(GameObject))
            {
                return new GameObject(lastSegment, false, false);
            }
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = path;
            return placeholder;
        }
    }
}
