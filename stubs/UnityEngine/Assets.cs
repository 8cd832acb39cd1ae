// Stand-in for the Unity engine's asset types UnityEngine.Sprite, Texture2D, AudioClip and
// Material, and for UnityEngine.Resources. The art and sound are not here: Resources.Load gives a
// blank placeholder of the asked type named after the path (a prefab is a GameObject with no
// children, outside every scene; a sprite's texture is 0 by 0), and the same path gives the same
// object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Texture2D : Object
    {
        internal Texture2D()
        {
        }

        public int width
        {
            get { return 0; }
        }

        public int height
        {
            get { return 0; }
        }
    }

    public sealed class Sprite : Object
    {
        private readonly Texture2D spriteTexture = new Texture2D();

        internal Sprite()
        {
        }

        public Texture2D texture
        {
            get { return spriteTexture; }
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public sealed class Material : Object
    {
        internal Material()
        {
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Clear()
        {
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
            {
                asset = new GameObject(assetName, World.AssetScene);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            }
            asset.name = assetName;
            loaded[key] = asset;
            return asset;
        }
    }
}
