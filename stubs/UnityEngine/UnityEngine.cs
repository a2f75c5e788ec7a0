// A plain stand-in for the Unity engine, which cannot be had here: only the types and
// members that the game's scripts call, enough for them to run outside the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        // The components that AddComponent created, where FindObjectOfType finds them
        internal static readonly List<Object> Live = new List<Object>();

        public string name;

        /// <summary>
        /// Only a null reference gives false here; Unity also gives false for an object that has
        /// been destroyed.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return (object)obj != null;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Live.Find(type.IsInstanceOfType);
        }
    }

    public class MonoBehaviour : Object
    {
        /// <summary>
        /// Runs the routine to its end before it returns, waiting out each yielded WaitForSeconds.
        /// A yielded Coroutine has already run to its end.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The whole routine runs within this call, unlike Unity, which resumes it across later
            // frames.
            while (routine.MoveNext())
            {
                var wait = routine.Current as WaitForSeconds;
                if (wait != null)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait.Seconds));
                }
            }
            return new Coroutine();
        }
    }

    public class GameObject : Object
    {
        public GameObject(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Creates the component and, as the engine's serializer does, gives each of its
        /// public array fields that is null an empty array.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { name = name };
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType.IsArray && field.GetValue(component) == null)
                {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
            }
            Live.Add(component);
            return component;
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message, Object context = null)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message, Object context = null)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// The player's preferences, kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }
    }

    public static class Application
    {
        // False unless the host's side sets it
        public static bool isWebPlayer;
    }
}
