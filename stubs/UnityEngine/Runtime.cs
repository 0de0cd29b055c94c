// A plain stand-in for the Unity engine: time, input, log, camera, bodies, sprites, animation and
// sound as the scripts call them. Nothing is drawn or heard: what would be prints a line or is kept.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.now;
    }

    public enum KeyCode { Space, J, K }

    /// <summary>The host sets what is pressed; a key or click is down for one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool pendingClick, click;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static void Quit() { Engine.Quit = true; }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>An orthographic camera, orthographicSize 5, over the fixed screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(
                transform.position.x + (position.x / Screen.width * 2 - 1) * halfWidth,
                transform.position.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
                position.z);
        }
    }

    /// <summary>Holds a velocity that the engine adds to the position each frame; no gravity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool flipX;
    }

    /// <summary>Keeps the last value given to each parameter; a trigger is kept as true.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Prints a line naming the clip that would be heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { Console.WriteLine("Sound: " + clip.name); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound: " + clip.name); }
    }
}
