// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): not the engine, only the members that
// the scripts of src/ call, and those that the example and tests need to play the engine's part.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0f, 1f, 0f);
        public static Color yellow => new Color(1f, 0.92f, 0.016f);
        public static Color red => new Color(1f, 0f, 0f);

        public override string ToString()
        {
            return FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
        }
    }

    /// <summary>
    /// Plain stored values with no parent chain: a root object's world rotation is its local one.
    /// </summary>
    public class Transform
    {
        public Vector3 position;
        public Vector3 localEulerAngles;

        public Vector3 eulerAngles => localEulerAngles;
    }

    public class GameObject
    {
        public readonly Transform transform = new Transform();
        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Calls the method of that name, private ones included, on each component; an exception is
        /// logged and the next component goes on, as the engine does.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components)
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                try
                {
                    method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }
    }

    public class MonoBehaviour
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>
    /// Set by the host each frame.
    /// </summary>
    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text = "";
    }

    public class InputField
    {
        public string text = "";
    }

    public class Image
    {
        public Color color;
    }
}
