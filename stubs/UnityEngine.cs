// Stand-in for the Unity engine (UnityEngine), which is not on this machine: only the members that
// the game's scripts and the example's scene call. No rendering; objects, components and files only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject can be copied here, and copied components are shallow, so their fields
        /// still point where the original's did, whereas Unity remaps references inside the copied
        /// hierarchy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name);
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform.children)
                Instantiate(child.gameObject, copy.transform);
            copy.transform.SetParent(parent);
            return copy as T;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in GameObject.scene)
            {
                T found = gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        // Takes a GameObject and its children out of the scene, sending OnDestroy to their behaviours.
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToArray())
                Destroy(child.gameObject);
            gameObject.SendMessage("OnDestroy");
            GameObject.scene.Remove(gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parent;

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Matches direct children by name only; a name with '/' finds nothing here, while Unity
        /// treats it as a path.
        /// </summary>
        public Transform FindChild(string name)
        {
            return children.Find(child => child.gameObject.name == name);
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T)
                    return (T)(object)component;
            return default(T);
        }

        // Calls the method of that name, public or not, on each behaviour that has one.
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (component is MonoBehaviour && method != null)
                    method.Invoke(component, null);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine through at once.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    // Settable, so that a test can play another platform; unset, this machine's.
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets");
        public static string persistentDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d");
    }

    // Reads a jar:file://ARCHIVE!/ENTRY address out of that zip archive, done at once.
    public class WWW
    {
        public bool isDone = true;
        public string error;
        public byte[] bytes;

        public WWW(string url)
        {
            const string scheme = "jar:file://";
            int separator = url.IndexOf("!/");
            if (!url.StartsWith(scheme) || separator < 0)
            {
                error = "Unsupported address: " + url;
                return;
            }
            string archive = url.Substring(scheme.Length, separator - scheme.Length);
            if (!File.Exists(archive))
            {
                error = "No archive " + archive;
                return;
            }
            using (ZipArchive zip = ZipFile.OpenRead(archive))
            {
                ZipArchiveEntry entry = zip.GetEntry(url.Substring(separator + 2));
                if (entry == null)
                {
                    error = "No entry in the archive: " + url;
                    return;
                }
                using (Stream stream = entry.Open())
                using (MemoryStream memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    bytes = memory.ToArray();
                }
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static int GetInt(string key)
        {
            int value;
            ints.TryGetValue(key, out value);
            return value;
        }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        // A Sprite named after the path when dataPath/Resources/<path>.png exists, else null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance != typeof(Sprite) || !File.Exists(Path.Combine(Application.dataPath, "Resources", path + ".png")))
                return null;
            return new Sprite { name = Path.GetFileName(path) };
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
