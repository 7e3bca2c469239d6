// Stand-in for the Unity engine, the scripts' host, which is not rebuilt here. It holds only the
// members that the scripts call, plus what a host needs to play the engine's part: a scene of
// objects, AddComponent, SendMessage and Time.deltaTime. Nothing is drawn, heard or touched.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string name { get { return gameObject.name; } }
    }

    public class MonoBehaviour : Component { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip { }

    // A device: it plays nothing and only logs.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log(name + ": plays a clip"); }
        public void Stop() { Debug.Log(name + ": stops"); }
    }

    public class Transform
    {
        // A new object stands unrotated, as in Unity.
        public Quaternion rotation = new Quaternion { w = 1 };
    }

    public class GameObject
    {
        // The objects of the loaded scene; Application.LoadLevel drops them.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string name;
        public readonly Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        // An active object of the loaded scene with that name, else null.
        public static GameObject Find(string name)
        {
            return scene.Find(obj => obj.activeSelf && obj.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the method of that name, private or not, on each component that has one: how the
        // host sends Awake, Start, Update and OnMouseUp.
        public void SendMessage(string methodName)
        {
            foreach (Component component in components)
            {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                    method.Invoke(component, null);
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        // The rotation by e's angles in degrees, about z first, then x, then y, as in Unity.
        public static Quaternion Euler(Vector3 e)
        {
            return Axis(e.y, 0, 1, 0) * Axis(e.x, 1, 0, 0) * Axis(e.z, 0, 0, 1);
        }

        static Quaternion Axis(float degrees, float x, float y, float z)
        {
            double half = degrees * Math.PI / 360;
            float sin = (float)Math.Sin(half);
            return new Quaternion { x = x * sin, y = y * sin, z = z * sin, w = (float)Math.Cos(half) };
        }

        // The rotation b followed by a.
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion
            {
                x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z
            };
        }
    }

    public static class Time
    {
        // Seconds since the last frame; the host sets it before each frame.
        public static float deltaTime;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        // A whole number from min up to, but not including, max.
        public static int Range(int min, int max) { return source.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        // Drops the loaded scene's objects, as a level load does; the host then makes the new
        // scene's objects.
        public static void LoadLevel(string name)
        {
            GameObject.scene.Clear();
            loadedLevelName = name;
            Debug.Log("Level loaded: " + name);
        }

        public static void OpenURL(string url) { Debug.Log("No browser here; the address: " + url); }
    }

    // Saved values, kept in memory for as long as the program runs.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }

        // A key that is missing, or saved as another type, gives the missing value.
        static T Get<T>(string key, T missing)
        {
            return values.TryGetValue(key, out object value) && value is T saved ? saved : missing;
        }
    }
}
