// Stand-in for the Unity engine: value types, attributes, assets and components the project's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }

        public static Color LerpUnclamped(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>Straight segments between its keys.</summary>
    public class AnimationCurve
    {
        private readonly float[] _times;
        private readonly float[] _values;

        private AnimationCurve(float[] times, float[] values)
        {
            _times = times;
            _values = values;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new[] { timeStart, timeEnd }, new[] { valueStart, valueEnd });
        }

        public float Evaluate(float time)
        {
            var t = Math.Clamp((time - _times[0]) / (_times[1] - _times[0]), 0f, 1f);
            return _values[0] + (_values[1] - _values[0]) * t;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here; in Unity it shows as a heading above the field in the
        /// Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum SystemLanguage
    {
        English,
        Russian,
        Ukrainian
    }

    public enum TextAnchor
    {
        UpperLeft
    }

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

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();

        /// <summary>The texts drawn by OnGUI in the last frame.</summary>
        public static IReadOnlyList<string> Labels
        {
            get { return labels; }
        }

        /// <summary>
        /// Position and style are ignored and only the text is recorded, whereas Unity draws the
        /// label on screen.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(text);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Always returns the one Material made with this renderer; Unity's Renderer.material
        /// instead makes a copy of the shared material on first access.
        /// </summary>
        public Material material { get; } = new Material();
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays nothing: what it would play is logged.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;

        public void Play()
        {
            Debug.Log("AudioSource.Play: " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log("AudioSource.PlayOneShot: " + oneShot.name);
        }
    }
}
