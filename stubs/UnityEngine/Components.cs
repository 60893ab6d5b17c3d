// Stand-in for Unity's built-in components and services: camera, screen, 2D colliders, legacy animation, and the
// renderers, animator, audio and particle components (state only: what was set, what was played).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main
        {
            // Unity's Camera.main also requires the Camera component to be enabled. This stub does
            // not check that, so any live object tagged MainCamera with a Camera counts.
            get { return Player.SceneObjects().Where(go => go.live && go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
        // The stand-in draws nothing, so a screen point is the world point under it.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920, where Unity reports the real window or display
        /// size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal bool Contains(Vector2 point)
        {
            // The box is centred on the transform position with no offset, scale or rotation.
            // Unity's BoxCollider2D applies all three.
            Vector3 center = transform.position;
            return Math.Abs(point.x - center.x) <= size.x / 2 && Math.Abs(point.y - center.y) <= size.y / 2;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Player.SceneObjects().Where(go => go.live).SelectMany(go => go.components.OfType<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.Contains(point));
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        internal float length { get { return keys.Length == 0 ? 0 : keys[keys.Length - 1].time; } }

        // Linear between keys, held before the first and after the last.
        public float Evaluate(float time)
        {
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public bool legacy;
        internal readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { curves[propertyName] = curve; }
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
        public float length { get { return Math.Max(curves.Values.Select(c => c.length).DefaultIfEmpty(0).Max(), events.Select(e => e.time).DefaultIfEmpty(0).Max()); } }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip current;
        float clipTime;

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

        public bool Play(string animation)
        {
            if (!clips.TryGetValue(animation, out AnimationClip clip)) return false;
            current = clip;
            clipTime = -1f;
            return true;
        }

        // Samples the curves on localPosition and sends the events whose time has come.
        internal override void Tick()
        {
            if (current == null) return;
            AnimationClip clip = current;
            float previous = clipTime;
            clipTime = previous < 0 ? 0 : Math.Min(previous + Time.deltaTime, clip.length);
            Vector3 p = transform.localPosition;
            // Only the localPosition x and y curves are sampled. Unity applies every curve bound
            // with SetCurve.
            if (clip.curves.TryGetValue("localPosition.x", out AnimationCurve x)) p.x = x.Evaluate(clipTime);
            if (clip.curves.TryGetValue("localPosition.y", out AnimationCurve y)) p.y = y.Evaluate(clipTime);
            transform.localPosition = p;
            if (clipTime >= clip.length) current = null;
            foreach (AnimationEvent e in clip.events.Where(e => e.time > previous && e.time <= clipTime))
                gameObject.SendMessage(e.functionName);
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string lastTrigger;
        public bool playbackStopped;

        /// <summary>
        /// This only records the name. Unlike Unity, no state machine runs.
        /// </summary>
        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void StopPlayback() { playbackStopped = true; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, isPlaying;
        public AudioClip lastOneShot;

        /// <summary>
        /// isPlaying stays true until Stop, where Unity clears it once a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingLayerID, sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class ParticleSystem : Component { }

    public class TextAsset : Object
    {
        public string text;
    }
}
