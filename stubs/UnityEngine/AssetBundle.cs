// Stand-in for the Unity engine: AssetBundle. A bundle file can't be read here, so a bundle loaded
// from a file is known by its name and holds the assets the host or a test registered under that
// name (Register), as Resources holds registered prefabs; LoadAsset gives null for one it doesn't hold.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        internal static void Reset() { s_assets.Clear(); }

        /// <summary>Not a Unity API: makes an asset (a prefab built by the host or a test) part of the named bundle, under its path.</summary>
        public static void Register(string bundle_name, string path, Object asset)
        {
            if (asset is GameObject go) Engine.MakeAsset(go);
            s_assets[bundle_name + "/" + path] = asset;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { name = Path.GetFileName(path) };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return s_assets.TryGetValue(this.name + "/" + name, out Object asset) ? asset as T : null;
        }
    }
}
