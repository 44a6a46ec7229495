// Stand-in for UnityEngine's rendering side: renderers (sorting only; nothing is drawn), Sprite and
// textures, TextMesh, Camera (an orthographic projection onto Screen.width x Screen.height),
// RectTransformUtility, Animator (plays the clips of triggers from the host's table) and ParticleSystem
// (play state only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>The renderer that Unity always puts beside a ParticleSystem.</summary>
    public sealed class ParticleSystemRenderer : Renderer { }

    public class Texture : Object
    {
        internal int widthField = 1, heightField = 1;
        internal Texture() { }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { widthField = width; heightField = height; }
        public int width { get { return widthField; } }
        public int height { get { return heightField; } }
    }

    /// <summary>A part of a texture. A placeholder sprite (Resources, scene data) has no texture.</summary>
    public sealed class Sprite : Object
    {
        internal Texture2D texture;
        internal Rect rect;
        internal Sprite() { }

        /// <summary>As in Unity, the rectangle must lie inside the texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.width < 0 || rect.height < 0
                || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException(string.Format("Could not create sprite ({0}, {1}, {2}, {3}) from a {4}x{5} texture.",
                    rect.x, rect.y, rect.width, rect.height, texture.width, texture.height));
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    /// <summary>An orthographic camera looking along +z, centred on its position.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first active, enabled camera tagged "MainCamera", else the first active, enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    var cam = (Camera)o;
                    if (!cam.enabled) continue;
                    if (cam.CompareTag("MainCamera")) return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        /// <summary>Screen pixels (z = distance in front of the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * u, c.y + (position.y - Screen.height / 2f) * u, c.z + position.z);
        }

        /// <summary>A world point to screen pixels (z = distance in front of the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((position.x - c.x) / u + Screen.width / 2f, (position.y - c.y) / u + Screen.height / 2f, position.z - c.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rectangle's local space: through the camera, or taken as a
        /// world point when the camera is null (screen-space UI).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z) : cam.ScreenToWorldPoint(screenPoint);
            world.z = rect.position.z;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public struct AnimatorStateInfo
    {
        internal float lengthField;
        public float length { get { return lengthField; } }
    }

    /// <summary>It has no controller, so every state lasts PlaceholderStateLength seconds. A trigger whose
    /// clip the host's table knows plays that clip at once; at the clip's end its animation events
    /// are sent by name to the scripts on the Animator's object, if the Animator is still active.</summary>
    public class Animator : Behaviour
    {
        internal const float PlaceholderStateLength = 1f;

        /// <summary>Clips are art: the host's table gives the clip a trigger starts (its length, the events
        /// at its end), or null for a trigger that starts none.</summary>
        public static Func<string, (float length, string[] events)?> TriggerClips;
        static readonly List<(Animator animator, float end, string[] events)> clips = new List<(Animator, float, string[])>();

        static Animator()
        {
            Engine.AfterUpdate += Tick;
            Engine.OnReset += () => clips.Clear();
        }

        static void Tick()
        {
            foreach (var clip in clips.ToArray())
            {
                if (clip.animator.destroyed || !clip.animator.isActiveAndEnabled) { clips.Remove(clip); continue; }
                if (Time.time < clip.end) continue;
                clips.Remove(clip);
                foreach (string e in clip.events)
                    foreach (Component c in clip.animator.gameObject.components.ToArray())
                        if (c is MonoBehaviour && !c.destroyed) Engine.Message(c, e, null);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { lengthField = PlaceholderStateLength };
        }
        public void Play(int stateNameHash) { }
        public void SetTrigger(string name)
        {
            (float length, string[] events)? clip = TriggerClips?.Invoke(name);
            if (clip == null) return;
            clips.Add((this, Time.time + clip.Value.length, clip.Value.events));
        }
        public void ResetTrigger(string name) { }
    }

    /// <summary>Play state only. A system plays when its object becomes active if playOnAwake is set
    /// (checked each frame before Update), stops when its object goes inactive, and a system that
    /// does not loop stops PlaceholderDuration seconds after it started.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        internal const float PlaceholderDuration = 5f;
        static readonly List<ParticleSystem> systems = new List<ParticleSystem>();
        bool loop = true, playOnAwake = true;
        [NonSerialized] bool playing, wasActive;   // run state: a copy made by Instantiate starts afresh
        [NonSerialized] float startedAt;

        static ParticleSystem()
        {
            Engine.BeforeUpdate += Tick;
            Engine.OnReset += () => systems.Clear();
        }
        public ParticleSystem() { systems.Add(this); }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public bool loop { set { system.loop = value; } }
            public bool playOnAwake { set { system.playOnAwake = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying
        {
            get
            {
                if (playing && (!gameObject.activeInHierarchy || (!loop && Time.time - startedAt >= PlaceholderDuration))) playing = false;
                return playing;
            }
        }
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }

        static void Tick()
        {
            systems.RemoveAll(s => s.destroyed);
            foreach (ParticleSystem s in systems.ToArray())
            {
                bool active = s.gameObject != null && s.gameObject.activeInHierarchy;
                if (active && !s.wasActive && s.playOnAwake) s.Play();
                if (!active) s.playing = false;
                s.wasActive = active;
            }
        }
    }
}
