// Stand-in for the Unity engine's parts that the game's scripts use (UnityEngine namespace): time,
// input, camera, animator, sprites, colliders, sound and the log, headless. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public enum KeyCode
    {
        Alpha1 = '1', Alpha2, Alpha3, Alpha4, Alpha5,
    }

    /// <summary>
    /// What the start or a test presses counts for the next frame only.
    /// </summary>
    public static class Input
    {
        internal static HashSet<object> down = new(), next = new();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);

        public static void PressKey(KeyCode key) => next.Add(key);

        public static void PressMouseButton(int button, Vector3 pixel)
        {
            mousePosition = pixel;
            next.Add(button);
        }

        internal static void NextFrame()
        {
            down = next;
            next = new();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The screen's size in pixels; pixel (0, 0) is its bottom left corner.
        /// </summary>
        public const float ScreenWidth = 1600, ScreenHeight = 900;

        public bool orthographic;
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// The screen's height spans twice orthographicSize, centred on the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 pixel)
        {
            var unitsPerPixel = 2 * orthographicSize / ScreenHeight;
            return transform.position + new Vector3((pixel.x - ScreenWidth / 2) * unitsPerPixel, (pixel.y - ScreenHeight / 2) * unitsPerPixel, pixel.z);
        }
    }

    /// <summary>
    /// Keeps the parameters set on it; a trigger reads back as a bool that stays set.
    /// </summary>
    public class Animator : Behaviour
    {
        private Dictionary<int, bool> parameters = new();

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => parameters[id] = true;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => parameters[id] = value;
        public bool GetBool(string name) => parameters.GetValueOrDefault(StringToHash(name));
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = .5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip lastPlayed { get; private set; }

        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }
}
