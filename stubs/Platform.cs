// Stand-in for Unity 4's device side (not Unity itself): pointer and touch input, the platform and
// network, scene loading calls, PlayerPrefs in a file, the log, a printing sound device and art
// placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    /// <summary>Follows Engine.pointer frame by frame; on a phone platform it is also the first touch.</summary>
    public static class Input
    {
        public static bool multiTouchEnabled = true;
        static bool held, wasHeld;
        static Vector3 pos, lastPos;

        internal static void NextFrame()
        {
            wasHeld = held;
            held = Engine.pointerHeld;
            lastPos = pos;
            pos = Engine.pointer;
        }

        public static Vector3 mousePosition { get { return pos; } }
        public static bool GetMouseButtonDown(int button) { return held && !wasHeld; }
        public static bool GetMouseButton(int button) { return held; }
        public static bool GetMouseButtonUp(int button) { return !held && wasHeld; }

        static bool Phone { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; } }
        public static int touchCount { get { return Phone && (held || wasHeld) ? 1 : 0; } }
        public static Touch[] touches
        {
            get
            {
                if (touchCount == 0) return new Touch[0];
                TouchPhase phase = !wasHeld ? TouchPhase.Began : !held ? TouchPhase.Ended
                    : Vector3.Distance(pos, lastPos) > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
                return new[] { new Touch { phase = phase, position = new Vector2(pos.x, pos.y), deltaPosition = new Vector2(pos.x - lastPos.x, pos.y - lastPos.y) } };
            }
        }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public class AsyncOperation
    {
        internal string level;
        public bool isDone;
        public float progress;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        /// <summary>Loads once progress has climbed to 1 over a few frames.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.pendingAsync = new AsyncOperation { level = name };
        }
        public static void OpenURL(string url) { Debug.Log("[open url] " + url); }
    }

    /// <summary>Kept in a file of key=value lines, so that the values outlive a run.</summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";
        static Dictionary<string, int> values;
        static string loadedFrom;

        static Dictionary<string, int> Values
        {
            get
            {
                if (loadedFrom != path)
                {
                    loadedFrom = path;
                    values = !File.Exists(path) ? new Dictionary<string, int>()
                        : File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out int v) ? v : 0; }
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
    }

    /// <summary>There is no activity spinner here.</summary>
    public static class Handheld
    {
        public static void StopActivityIndicator() { }
    }

    /// <summary>A blank placeholder: a name and no data.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>A blank placeholder: a name and no pixels.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>Prints what starts and stops instead of playing it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Debug.Log("[sound] play " + clip.name); }
        public void Pause() { isPlaying = false; Debug.Log("[sound] pause " + clip.name); }
        public void Stop() { isPlaying = false; Debug.Log("[sound] stop " + clip.name); }
        public void PlayOneShot(AudioClip shot, float volumeScale) { Debug.Log("[sound] " + shot.name); }
    }
}
