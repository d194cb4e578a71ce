// Stand-in for the engine's built-in components and services (UnityEngine, UnityEngine.UI,
// UnityEngine.Events): camera, renderers, texts, UI, audio (silent), input, GUI style, WWW.
// No renderer and no audio device: they keep the state the scripts set. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using StandIn;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>A blank placeholder sprite named after what it shows.</summary>
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => Engine.objects.Where(o => o.Live && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float Width => orthographicSize * 2 * Screen.width / Screen.height;

        /// <summary>
        /// The point's z and the camera's rotation are ignored, unlike Unity, which takes z as the
        /// distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x / Screen.width - 0.5f) * Width,
            transform.position.y + (p.y / Screen.height - 0.5f) * orthographicSize * 2, transform.position.z);

        /// <summary>
        /// The result's z is always 0, whereas Unity gives the distance from the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            ((p.x - transform.position.x) / Width + 0.5f) * Screen.width,
            ((p.y - transform.position.y) / (orthographicSize * 2) + 0.5f) * Screen.height, 0);

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(ScreenToWorldPoint(pos), new Vector3(0, 0, 1));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public class Renderer : Component
    {
        public int sortingLayerID, sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// Only records the name and always returns true; Unity returns false when there is no such
        /// animation.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1f;
        public MainModule main => new MainModule { startLifetime = new MinMaxCurve { constant = startLifetime } };

        public struct MainModule
        {
            public MinMaxCurve startLifetime { get; internal set; }
        }

        public struct MinMaxCurve
        {
            public float constant;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>A silent clip of lengthSamples samples.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        /// <summary>
        /// Does nothing here, while Unity plays the clip.
        /// </summary>
        public void Play() { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>The stand-in's way in: what the fingers and keys do in the next frame.</summary>
        internal static void Feed(Touch[] touches, KeyCode? key = null)
        {
            current = touches;
            if (key is KeyCode k) down.Add(k);
        }
        internal static void EndFrame()
        {
            current = new Touch[0];
            down.Clear();
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>A real HTTP GET, made at once; without a network its error is set.</summary>
    public class WWW
    {
        public string error { get; }

        /// <summary>
        /// Blocks for up to 5 seconds, while Unity's WWW returns at once and downloads in the
        /// background.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult();
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToList()) a();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// Does nothing, unlike Unity, which sizes the RectTransform to the sprite.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
