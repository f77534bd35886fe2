// Stand-in for Unity's UnityEngine namespace (Unity cannot be had here): only the members that
// Combiner and the stand-in player call, each doing its work in plain .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    //An object of the loaded scene, found by its name
    public class GameObject
    {
        public string name;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            SceneManager.GetActiveScene().objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            return SceneManager.GetActiveScene().objects.Find(gameObject => gameObject.name == name);
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component
    {
        public GameObject gameObject;

        //Calls the method of that name on every MonoBehaviour of this object, private ones too
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // When no MonoBehaviour has a method of that name, nothing happens here, unlike
                // Unity, whose SendMessage by default logs an error when it finds no receiver.
                if (method != null)
                {
                    method.Invoke(behaviour, null);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
    }

    public static class Random
    {
        //min inclusive, max exclusive
        public static int Range(int min, int max)
        {
            return System.Random.Shared.Next(min, max);
        }
    }

    public static class Time
    {
        //Seconds of the current frame, set by the player
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    //Kept in a plain file beside the program, one "key=value" a line
    public static class PlayerPrefs
    {
        private static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        private static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] pair = line.Split('=', 2);
                    prefs[pair[0]] = pair[1];
                }
            }
            return prefs;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            // Each SetInt rewrites the file at once, unlike Unity, which keeps changes in memory
            // until PlayerPrefs.Save is called or the application quits.
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners)
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Image : Behaviour
    {
        public Color color;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public int buildIndex;
        internal List<GameObject> objects = new List<GameObject>();
    }

    public static class SceneManager
    {
        //How each scene of the build is laid out, by build index; the player registers them
        public static Action[] scenesInBuild;
        private static Scene activeScene = new Scene();

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        //Drops the objects of the current scene and lays that scene out anew
        public static void LoadScene(int sceneBuildIndex)
        {
            activeScene = new Scene { buildIndex = sceneBuildIndex };
            // The scene is laid out before LoadScene returns, unlike Unity, where a scene loaded
            // this way finishes loading in the next frame.
            scenesInBuild[sceneBuildIndex]();
        }
    }
}
