// Stand-in for the Unity engine (not the real engine): plain holders for cameras, audio, animation, materials, textures and other assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public RenderTexture targetTexture { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; } = -1;
        /// <summary>
        /// With no target texture the size is fixed at 1920 by 1080, unlike Unity, which uses the
        /// screen's size.
        /// </summary>
        public int pixelWidth => targetTexture != null ? targetTexture.width : 1920;
        public int pixelHeight => targetTexture != null ? targetTexture.height : 1080;

        float Aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1;
        // Half the view's height at that depth along the camera's forward.
        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360);

        // Screen point: x, y in pixels from the bottom left, z the distance along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfHeight(c.z), hw = hh * Aspect;
            return new Vector3((c.x / hw * 0.5f + 0.5f) * pixelWidth, (c.y / hh * 0.5f + 0.5f) * pixelHeight, c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float hh = HalfHeight(position.z), hw = hh * Aspect;
            var c = new Vector3((position.x / pixelWidth * 2 - 1) * hw, (position.y / pixelHeight * 2 - 1) * hh, position.z);
            return transform.position + transform.rotation * c;
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            var origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    public class Canvas : Behaviour { }

    public class AudioSource : Behaviour
    {
        internal float played;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { played = 0; isPlaying = clip != null; }
        public void Stop() { isPlaying = false; played = 0; }
        // A non-looping source stops once clip.length seconds of scaled time have passed.
        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            if (clip == null) { isPlaying = false; return; }
            if (loop) return;
            played += dt;
            if (played >= clip.length) isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        string state;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        // The stand-in's controller: its state names. When set, a state not in it is not entered, as in Unity.
        public string[] states;
        // Both set the current state at once: there is no blending.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => GoTo(stateName);
        public void CrossFade(string stateName, float normalizedTransitionDuration) => GoTo(stateName);
        void GoTo(string stateName)
        {
            if (states != null && Array.IndexOf(states, stateName) < 0) Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
            else state = stateName;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state != null && (name == state || name == "Base Layer." + state);
        public override string ToString() => state ?? "";
    }

    public class SkinnedMeshRenderer : Component
    {
        // The same array on each read.
        public Material[] materials { get; set; } = new Material[0];
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var v) ? v : default;
        public void CopyPropertiesFromMaterial(Material mat)
        {
            floats = new Dictionary<string, float>(mat.floats);
            colors = new Dictionary<string, Color>(mat.colors);
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture
    {
        bool created;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height;
        }
        /// <summary>
        /// Create only records a flag and reports whether both sizes are positive, unlike Unity,
        /// which allocates the texture.
        /// </summary>
        public bool Create() => created = width > 0 && height > 0;
        public void Release() => created = false;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; set; } = "";
    }

    public class ScriptableObject : Object { }

    public struct LayerMask
    {
        // Unity's built-in layer names; -1 for any other.
        public static int NameToLayer(string layerName)
        {
            // Layers added in the project's settings, which Unity would resolve, give -1 here.
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                default: return -1;
            }
        }
    }
}
