// Stand-in for the Unity engine: colliders, camera, renderer, particles, animator, audio and the
// immediate-mode GUI button. Nothing is drawn or heard; the values are kept for the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual float extent { get { return 0.5f; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float extent { get { return radius; } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
        internal override float extent { get { return Math.Max(size.x, Math.Max(size.y, size.z)) / 2f; } }
    }
    public class MeshCollider : Collider
    {
        /// <summary>Stand-in setting: the mesh counts as a sphere of this radius.</summary>
        public float radius = 1f;
        internal override float extent { get { return radius; } }
    }
    public class Rigidbody : Component { }

    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    /// <summary>A plain perspective camera looking along its forward axis.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public DepthTextureMode depthTextureMode;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * p.z, w = h * Screen.width / Screen.height;
            return new Vector3(0.5f + p.x / w / 2f, 0.5f + p.y / h / 2f, p.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
    }

    public class Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }
    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed = 1f;
    }

    /// <summary>Keeps the state it was told to play; nothing animates.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state { get; private set; }
        public void Play(string stateName) { state = stateName; }
    }

    public class AudioClip : Object { }
    /// <summary>Nothing sounds; the last clip played is kept.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip lastPlayed { get; private set; }
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }

    public static class GUI
    {
        /// <summary>Where the host clicked this frame, in GUI pixels from the top left.</summary>
        public static Vector3? click;
        /// <summary>The labels of the buttons drawn in this frame's OnGUI calls.</summary>
        public static readonly List<string> buttons = new List<string>();

        public static bool Button(Rect position, string text)
        {
            buttons.Add(text);
            return click.HasValue && position.Contains(click.Value);
        }
    }
}
