// Stand-in for the Unity engine's rendering, sound, physics and animation components (UnityEngine).
// Nothing is drawn or heard: each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>The shader of a name that the host registered, else null.</summary>
        public static Shader Find(string name)
        {
            return Host.shaders.Contains(name) ? new Shader { name = name } : null;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader.name; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<int, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : default(Color); }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public float GetFloat(int nameID) { float f; return floats.TryGetValue(nameID, out f) ? f : 0; }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }

        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }

        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }

    public class Renderer : Component
    {
        Material used;
        bool own;

        public bool enabled = true;

        /// <summary>The material drawn with: the renderer's own copy once material has been asked for.</summary>
        public Material sharedMaterial { get { return used; } set { used = value; own = false; } }

        /// <summary>The renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!own && used != null) used = new Material(used);
                own = true;
                return used;
            }
            set { used = value; own = true; }
        }

        public Material[] materials { get { return new[] { material }; } }

        internal override Component CloneComponent()
        {
            var copy = (Renderer)base.CloneComponent();
            copy.own = false;
            return copy;
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public enum ForceMode { Acceleration }

    public sealed class Rigidbody : Component
    {
        Vector3 torque;

        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        /// <summary>Torque about the body's own axes, applied at the next physics step.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            this.torque = this.torque + transform.rotation * torque;
        }

        /// <summary>One physics step: the torque accelerates the spin, capped at maxAngularVelocity, and the body turns.</summary>
        internal void Integrate(float dt)
        {
            angularVelocity = angularVelocity + torque * dt;
            torque = Vector3.zero;
            float speed = angularVelocity.magnitude;
            if (speed > maxAngularVelocity) angularVelocity = angularVelocity * (maxAngularVelocity / speed);
            speed = Math.Min(speed, maxAngularVelocity);
            if (speed == 0) return;
            var axis = angularVelocity / speed;
            float s = (float)Math.Sin(speed * dt / 2);
            transform.rotation = new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(speed * dt / 2)) * transform.rotation;
        }
    }

    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// In this stub, playing stays on until Stop, with no clip or length behind it; Unity's
        /// Animation stops by itself when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        /// <summary>
        /// In this stub, the name is ignored and the answer is whether anything is playing; Unity
        /// answers for the named clip only.
        /// </summary>
        public bool IsPlaying(string name) { return isPlaying; }
    }

    public sealed class AnimatorControllerParameter
    {
        public string name;
    }

    public sealed class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }

        public AnimatorControllerParameter[] parameters
        {
            get { return bools.Keys.Select(k => new AnimatorControllerParameter { name = k }).ToArray(); }
        }

        internal override Component CloneComponent()
        {
            var copy = (Animator)base.CloneComponent();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        double end = double.MinValue;

        public AudioClip clip;
        public bool playOnAwake = true;

        /// <summary>True until the clip's length has passed since Play.</summary>
        public bool isPlaying { get { return clip != null && Host.now < end; } }

        public void Play() { end = Host.now + (clip == null ? 0 : clip.length); }

        public void Stop() { end = double.MinValue; }

        internal override Component CloneComponent()
        {
            var copy = (AudioSource)base.CloneComponent();
            copy.end = double.MinValue;
            return copy;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 1f;

        /// <summary>Orthographic: the camera's view spans the screen, its position at the centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = position - transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((p.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (p.y / orthographicSize + 1) / 2 * Screen.height, p.z);
        }
    }
}
