// Stand-in for the Unity engine, with only the members that src/ calls. It renders nothing:
// the scene is the list of live GameObjects, and Destroy takes one out of it.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            // Takes the object out of the scene list at once, while Unity delays destruction until
            // after the current frame.
            GameObject.scene.Remove(obj as GameObject);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Copies only the name, tag and position and ignores rotation, unlike Unity, which
            // clones the whole object.
            GameObject go = new GameObject(original.name + "(Clone)");
            go.tag = original.tag;
            go.transform.position = position;
            return go;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        public string tag;
        public Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return scene.FindAll(go => go.tag == tag).ToArray();
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            // The component is not attached to this GameObject, unlike Unity.
            return new T();
        }
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Object
    {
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
        public static Quaternion identity;
    }

    public struct Rect
    {
        public float width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Rect read;

        // bez renderera nie ma czego czytać: sprawdza tylko, czy odczyt od (0,0) mieści się w ekranie i teksturze
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (source.width > Math.Min(Screen.width, width) || source.height > Math.Min(Screen.height, height))
                throw new ArgumentException("ReadPixels out of bounds");
            read = source;
        }
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
    }

    public static class Social
    {
        public static ISocialPlatform Active;

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}
