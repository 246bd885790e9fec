// Stand-in of the Unity engine: assets and Resources. Text assets are read from Assets/Resources,
// a prefab is a text file there naming the game scripts it carries (one a line), and any other
// asset is a blank placeholder of the asked type: the game's art is not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset()
        {
            text = "";
        }

        public string text { get; internal set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }

        // As Unity's: a text asset's string is its text.
        public override string ToString()
        {
            return text;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        // The size SetNativeSize gives an image; a blank sprite is 100 by 100.
        internal Vector2 size = new Vector2(100, 100);
    }

    public class Material : Object
    {
        internal Material()
        {
        }

        public Shader shader { get; set; }
    }

    public class Shader : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // A bundle in its plain form here: a JSON object of asset name -> {"type": the asset's class,
    // "fields": its JsonUtility JSON}. Loading an asset makes a new object of that class with those fields.
    public class AssetBundle : Object
    {
        readonly Dictionary<string, object> assets;

        internal AssetBundle(string json)
        {
            assets = JsonUtility.ParseObject(json);
        }

        public bool Contains(string name)
        {
            return assets.ContainsKey(name);
        }

        public Object LoadAsset(string name)
        {
            if (!assets.TryGetValue(name, out object entry))
                return null;
            var asset = (Dictionary<string, object>)entry;
            Type type = EngineHost.GameAssembly.GetType((string)asset["type"], true);
            var loaded = ScriptableObject.CreateInstance(type);
            loaded.name = Path.GetFileNameWithoutExtension(name);
            JsonUtility.Overwrite(loaded, (Dictionary<string, object>)asset["fields"]);
            return loaded;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (!loaded.TryGetValue(key, out Object asset) || !asset)
                loaded[key] = asset = Read(path, type);
            return asset;
        }

        static Object Read(string path, Type type)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            string name = Path.GetFileName(path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string text = textExtensions.Select(e => file + e).FirstOrDefault(File.Exists);
                if (text != null)
                    return new TextAsset { name = name, text = File.ReadAllText(text) };
            }
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = new GameObject(name, true);
                if (File.Exists(file + ".prefab"))
                {
                    EngineHost.Build(prefab, File.ReadAllLines(file + ".prefab"), "prefab " + path);
                }
                else
                {
                    prefab.isPlaceholder = true;
                }
                if (typeof(Component).IsAssignableFrom(type))
                    return prefab.GetComponent(type) ?? (type.IsAbstract ? null : prefab.AddComponent(type));
                return prefab;
            }
            if (type == typeof(Object) || type.IsAbstract)
                return null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }
}
