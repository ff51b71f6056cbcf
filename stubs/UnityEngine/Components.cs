// Stand-in for the Unity engine's built-in components: 2D colliders and bodies, sprites, text mesh,
// camera, particles, animation and audio. They hold state only (nothing is drawn); the audio
// source prints each clip it plays, which is how a run shows its sounds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    static class Box
    {
        /// <summary>The axis-aligned box around a size x scale rectangle, turned as t is.</summary>
        internal static Bounds Around(Transform t, Vector2 size, Vector2 offset)
        {
            var s = t.lossyScale;
            float w = Mathf.Abs(size.x * s.x), h = Mathf.Abs(size.y * s.y);
            double r = t.eulerAngles.z * Math.PI / 180;
            float c = (float)Math.Abs(Math.Cos(r)), n = (float)Math.Abs(Math.Sin(r));
            var center = t.position + t.rotation * new Vector3(offset.x * s.x, offset.y * s.y);
            return new Bounds(center, new Vector3(w * c + h * n, w * n + h * c, 0));
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        public override Bounds bounds { get { return Box.Around(transform, size, offset); } }
    }

    public class Rigidbody2D : Component { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        Bounds m_bounds;
        /// <summary>The sprite's size times the world scale, turned, as an axis-aligned box; as in
        /// Unity it is not updated while the object is inactive.</summary>
        public Bounds bounds
        {
            get
            {
                if (!gameObject.activeInHierarchy) return m_bounds;
                var size = sprite == null ? Vector2.zero : sprite.rect.size / sprite.pixelsPerUnit;
                return m_bounds = Box.Around(transform, size, Vector2.zero);
            }
        }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationState
    {
        public string name;
        public float length, m_start;
        public float normalizedTime { get { return Mathf.Clamp01((Time.time - m_start) / length); } }
    }

    /// <summary>Named clips that play for their length; the default clip plays on enable.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        public bool playAutomatically = true;
        public string[] m_clipNames = new string[0];
        public float[] m_clipLengths = new float[0];
        string m_playing;
        float m_start;

        public void AddClip(string name, float length)
        {
            m_clipNames = m_clipNames.Concat(new[] { name }).ToArray();
            m_clipLengths = m_clipLengths.Concat(new[] { length }).ToArray();
        }
        float Length(string clip) { int i = Array.IndexOf(m_clipNames, clip); return i < 0 ? 0 : m_clipLengths[i]; }
        public bool isPlaying { get { return m_playing != null && Time.time - m_start < Length(m_playing); } }
        public bool Play(string clip) { if (Array.IndexOf(m_clipNames, clip) < 0) return false; m_playing = clip; m_start = Time.time; return true; }
        public bool Play() { return m_clipNames.Length > 0 && Play(m_clipNames[0]); }
        public void Stop(string clip) { if (m_playing == clip) m_playing = null; }
        internal override void OnEngineEnable() { if (playAutomatically) Play(); }
        public IEnumerator GetEnumerator()
        {
            if (isPlaying) yield return new AnimationState { name = m_playing, length = Length(m_playing), m_start = m_start };
        }
    }

    public class Animator : Behaviour { }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }
}
