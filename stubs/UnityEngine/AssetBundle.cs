// Stand-in for the Unity engine's asset bundles (UnityEngine.AssetBundle): data files come from
// Engine.BundlesFolder/<bundle>/, prefabs from Engine.CreatePrefab, images are blank assets named as asked.
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public AssetBundle(string bundleName)
        {
            name = bundleName;
        }

        public Object LoadAsset(string assetName)
        {
            return LoadAsset<Object>(assetName);
        }

        public T LoadAsset<T>(string assetName) where T : Object
        {
            // A data file is found by its name with or without the extension.
            string shortName = Path.GetFileNameWithoutExtension(assetName);
            string file = Path.Combine(Engine.BundlesFolder, name, assetName);
            if (!File.Exists(file))
                file = Path.Combine(Engine.BundlesFolder, name, shortName);
            bool data = File.Exists(file);
            if (typeof(T) == typeof(TextAsset) || (typeof(T) == typeof(Object) && data))
                return data ? new TextAsset(File.ReadAllText(file)) { name = shortName } as T : null;
            if (typeof(T) == typeof(Texture2D))
                return new Texture2D(2, 2) { name = shortName } as T;
            if (typeof(T) == typeof(Sprite))
                return Sprite.Blank(shortName) as T;
            return Engine.CreatePrefab(assetName) as T;
        }
    }
}
