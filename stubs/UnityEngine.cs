// Stand-in for the Unity engine, which can't run here: a plain scene of game objects with only the
// members that src/, the example and the tests call. It draws and plays nothing; it prints instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// The live game objects of the loaded scenes, in the order they were made.
        /// </summary>
        public static readonly List<GameObject> sceneObjects = new List<GameObject>();

        /// <summary>
        /// Takes the object, and what hangs under it, out of the scene.
        /// </summary>
        public static void Destroy(Object obj)
        {
            sceneObjects.RemoveAll(go => go.transform.IsChildOf(((GameObject)obj).transform));
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((GameObject)obj).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return sceneObjects.Where(go => go.activeSelf).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Copies a placeholder object as an active clone at the same position.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = original.transform.position;
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            sceneObjects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the method of that name, public or not, on each component that has one, as the
        /// engine calls Awake, Start and Update. A component without it is passed over.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToList())
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
        public Transform root => parent == null ? this : parent.root;

        public bool IsChildOf(Transform other)
        {
            return this == other || parent != null && parent.IsChildOf(other);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine through; each yield is a frame, and the stand-in's loads finish at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class AsyncOperation
    {
        public bool isDone = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("Sound: " + clip.name);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("Opening " + url);
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    /// <summary>
    /// Keeps its values in a plain text file in the working directory, a key=value a line, so they
    /// persist between runs. A missing key gives 0 or "".
    /// </summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Load()
        {
            return System.IO.File.Exists(path) ? System.IO.File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        static void Set(string key, object value)
        {
            Dictionary<string, string> values = Load();
            values[key] = value.ToString();
            System.IO.File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }

        public static string GetString(string key) => Load().TryGetValue(key, out string value) ? value : "";
        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void DeleteAll() => System.IO.File.Delete(path);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component { }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene activeScene;

        /// <summary>
        /// Raised once a scene is active, so that the host creates its objects.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// Makes the scene the active one at once; objects not kept with DontDestroyOnLoad go.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Object.sceneObjects.RemoveAll(go => !go.transform.root.gameObject.kept);
            activeScene = new Scene { name = sceneName };
            sceneLoaded?.Invoke(activeScene);
            return new AsyncOperation();
        }
    }
}
