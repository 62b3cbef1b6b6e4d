// Stand-in for the Unity engine: the plain state holders (Camera with a fixed screen mapping, Light,
// LensFlare, RenderSettings, Animator parameters, AudioSource/AudioClip, the audio mixer, textures,
// sprites and the immediate-mode GUI).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Screen pixels per world unit of the plain mapping; the screen's centre looks at the camera's x and y.</summary>
        public const float PixelsPerUnit = 50f;
        public const float ScreenWidth = 960f, ScreenHeight = 540f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.AllGameObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            Vector3 p = transform.position;
            Vector3 origin = new Vector3(p.x + (screen.x - ScreenWidth / 2) / PixelsPerUnit, p.y + (screen.y - ScreenHeight / 2) / PixelsPerUnit, p.z);
            return new Ray(origin, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3((world.x - p.x) * PixelsPerUnit + ScreenWidth / 2, (world.y - p.y) * PixelsPerUnit + ScreenHeight / 2, world.z - p.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class LensFlare : Behaviour
    {
        public float brightness;
    }

    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
    }

    /// <summary>Keeps the parameters it is given, readable again; there are no clips to play.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays a clip for its length (in real time, as sound is not scaled), or until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        float volumeLevel = 1f;
        [NonSerialized] float playStarted = -1f;

        public float volume
        {
            get { return volumeLevel; }
            set { volumeLevel = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get
            {
                if (playStarted < 0 || clip == null) return false;
                if (loop || Time.unscaledTime - playStarted < clip.length) return true;
                playStarted = -1f;
                return false;
            }
        }

        public void Play() { playStarted = Time.unscaledTime; }
        public void Stop() { playStarted = -1f; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture?.name };
        }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>The immediate-mode GUI draws nothing here; the last label drawn is kept for the host.</summary>
    public static class GUI
    {
        public static string LastLabel { get; private set; }

        public static void Label(Rect position, string text, GUIStyle style) { LastLabel = text; }
        public static void FocusControl(string name) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    /// <summary>Keeps the exposed parameters it is given.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}
