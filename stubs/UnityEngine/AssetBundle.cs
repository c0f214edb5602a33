// Stand-in for the Unity engine: AssetBundle. A bundle file can't be read here, so a bundle loaded
// from a file is known by its name and holds no assets.
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { name = Path.GetFileName(path) };
        }

        public T LoadAsset<T>(string name) where T : Object { return null; }
    }
}
