// Stand-in for the Unity engine: audio, animation, rendering, physics bodies, cameras and the
// immediate-mode GUI as plain state that the scripts set and read. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float startedAt = float.NegativeInfinity;
        float playingFor;

        public AudioClip clip;
        public bool mute;

        /// <summary>True for the clip's length after Play, in real time.</summary>
        public bool isPlaying => Time.unscaledTime < startedAt + playingFor - 1e-4f;

        public void Play()
        {
            if (clip == null)
                return;
            startedAt = Time.unscaledTime;
            playingFor = clip.length;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            startedAt = Time.unscaledTime;
            playingFor = oneShot.length;
        }

        public void Stop() => playingFor = 0;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        /// <summary>Triggers set and not yet consumed, and the last state played.</summary>
        public readonly HashSet<string> triggers = new HashSet<string>();
        public string playing;
        public float speed = 1;

        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out int v) ? v : 0;
        public void SetTrigger(string name) => triggers.Add(name);
        public void Play(string stateName) => playing = stateName;
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    /// <summary>Moves its transform by its velocity each fixed step; there is no collision.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;

        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
        internal void Move() => transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        internal void Move() => transform.position += velocity * Time.fixedDeltaTime;
    }

    /// <summary>The host sends trigger messages; no contact is detected.</summary>
    public class Collider : Component { }
    public class Collider2D : Component { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    /// <summary>An orthographic camera looking down z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (Component c in Host.components)
                    if (c is Camera camera && camera.enabled && camera.gameObject.activeInHierarchy && c.tag == "MainCamera")
                        return camera;
                return null;
            }
        }

        /// <summary>
        /// Unity also applies the camera's rotation and viewport rect when mapping points; this
        /// stub uses only the camera's position and orthographicSize, so a turned camera maps
        /// points differently here than in Unity.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            Vector3 d = position - transform.position;
            return new Vector3(d.x * pixelsPerUnit + Screen.width / 2f, d.y * pixelsPerUnit + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The rectangle of size sizeDelta centred on the transform, in screen pixels.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            // Unity tests the rect's actual corners, so its pivot and rotation matter; this stub
            // assumes a centred pivot and an unrotated rect.
            Vector3 centre = cam == null ? rect.position : cam.WorldToScreenPoint(rect.position);
            Vector3 scale = rect.lossyScale;
            return Mathf.Abs(screenPoint.x - centre.x) <= rect.sizeDelta.x * scale.x / 2
                && Mathf.Abs(screenPoint.y - centre.y) <= rect.sizeDelta.y * scale.y / 2;
        }
    }

    public enum TextAnchor { UpperCenter = 1 }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;
        public bool wordWrap;
    }

    public static class GUI
    {
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<(Rect position, string text)> labels = new List<(Rect, string)>();

        public static void Label(Rect position, string text, GUIStyle style) => labels.Add((position, text));
    }

    public class Event
    {
        /// <summary>The pointer in GUI coordinates, from the top left.</summary>
        public Vector2 mousePosition => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        /// <summary>
        /// In Unity this is null outside OnGUI; this stub always returns the same instance, whose
        /// pointer follows Input.mousePosition.
        /// </summary>
        public static Event current { get; } = new Event();
    }
}

namespace UnityEngine.Audio
{
    internal class AudioNamespace { }
}

namespace UnityEngine.Sprites
{
    internal class SpritesNamespace { }
}
