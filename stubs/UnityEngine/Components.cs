// Headless stand-ins for Unity's built-in components and assets as far as the game scripts use them:
// Camera projection, Animation with clip events, Renderer/Material data, ParticleSystem, AudioSource, Light,
// Canvas, RectTransformUtility. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        const float nearClipPlane = 0.3f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.AllObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        /// <summary>
        /// Aspect and pixel sizes come from Screen alone, whereas Unity uses targetTexture's size
        /// when one is set.
        /// </summary>
        float aspect { get { return (float)Screen.width / Screen.height; } }
        float HalfHeight(float depth)
        {
            return depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        // x, y in pixels; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z);
            if (h == 0f) h = 1e-6f;
            return new Vector3((l.x / (h * aspect) + 1f) * 0.5f * Screen.width, (l.y / h + 1f) * 0.5f * Screen.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = HalfHeight(s.z);
            var l = new Vector3((s.x / Screen.width * 2f - 1f) * h * aspect, (s.y / Screen.height * 2f - 1f) * h, s.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            var near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
        public void AddCommandBuffer(Rendering.CameraEvent evt, Rendering.CommandBuffer buffer) { }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
        // With no camera (a screen-space overlay canvas), the rect's world position is in pixels.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var p = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = rect.InverseTransformPoint(p);
            // Always true, whereas Unity returns false when the ray through the screen point
            // misses the rect's plane.
            return true;
        }
    }

    public class Canvas : Behaviour { public Camera worldCamera; }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    // Plays clips by name; a clip's events are sent to the object as messages when their time comes.
    public class Animation : Behaviour
    {
        static readonly List<Animation> playing = new List<Animation>();
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip clip;
        public WrapMode wrapMode;
        AnimationClip current;
        float time;
        int nextEvent;

        public void AddClip(AnimationClip c, string newName) { c.name = newName; clips.Add(c); if (clip == null) clip = c; }
        public bool isPlaying { get { return current != null; } }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            var c = clips.Find(k => k.name == animation);
            if (c == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            current = c; time = 0f; nextEvent = 0;
            if (!playing.Contains(this)) playing.Add(this);
            Fire();
            return true;
        }
        /// <summary>
        /// fadeLength is ignored and the clip switches at once, whereas Unity blends the two clips
        /// over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { current = null; playing.Remove(this); }

        internal static void Advance(float dt)
        {
            foreach (var a in playing.ToArray())
            {
                if (a.destroyed || a.current == null) { playing.Remove(a); continue; }
                if (!a.go.activeInHierarchy || !a.enabledField) continue;
                a.time += dt;
                a.Fire();
            }
        }
        void Fire()
        {
            var c = current;
            var evs = c.events;
            while (current == c && nextEvent < evs.Count && evs[nextEvent].time <= time + 1e-5f)
            {
                var e = evs[nextEvent++];
                // A missing receiver passes silently, whereas Unity logs an error for an animation
                // event that has no receiver.
                go.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
            }
            // With Loop the clip plays on, but its time never wraps, so its events never fire
            // again; Unity fires them on every loop.
            if (current == c && time >= c.length && nextEvent >= evs.Count && wrapMode != WrapMode.Loop)
            {
                current = null;
                playing.Remove(this);
            }
        }
    }

    public class Renderer : Component
    {
        Material _material = new Material((Shader)null);
        public Material material { get { return _material; } set { _material = value; } }
        public Material[] materials { get { return new[] { _material }; } set { if (value.Length > 0) _material = value[0]; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class Mesh : Object { }
    /// <summary>
    /// Always returns a new Shader with that name, whereas Unity returns null for a shader it can't
    /// find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { }
        public void SetFloat(string name, float value) { }
    }
    public class Texture : Object { public FilterMode filterMode; }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture
    {
        public bool useMipMap;
        public RenderTexture(int width, int height, int depth) { }
    }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class AudioSource : Behaviour { public void Play() { } }
    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public void Play() { }
        public void Stop() { }
        public void Pause() { }
        public void Emit(int count) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum CameraEvent { AfterEverything }
    public enum BuiltinRenderTextureType { CameraTarget }
    public class CommandBuffer { public void Blit(Texture source, BuiltinRenderTextureType dest) { } }
}
