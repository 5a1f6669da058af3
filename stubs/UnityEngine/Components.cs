// Stand-ins for Unity's sound, animation, particle, renderer, material and camera components. Nothing
// is heard or drawn: each keeps its state so that it can be read.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A placeholder for a sound file, with a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        private float playingUntil = -1;

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        internal AudioClip lastOneShot;

        public bool isPlaying { get { return loop ? playingUntil >= 0 : Time.time < playingUntil; } }

        public void Play() { playingUntil = Time.time + (clip == null ? 0 : clip.length); }
        public void Stop() { playingUntil = -1; }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
            if (!isPlaying) playingUntil = Time.time + (clip == null ? 0 : clip.length);
        }
    }

    public class Animator : Behaviour
    {
        internal string trigger;
        public float speed = 1;

        public void SetTrigger(string name) { trigger = name; }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public float startLifetime { get; set; }
        public float emissionRate { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary>Visible while the object is active and within 1000 (the default far clip plane) of the
        /// main camera, or while there is no main camera.</summary>
        public bool isVisible
        {
            get
            {
                Camera camera = Camera.main;
                return gameObject.activeInHierarchy && (camera == null || (camera.transform.position - transform.position).magnitude <= 1000);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time;
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name)
        {
            colors.TryGetValue(name, out Color value);
            return value;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        /// <summary>The first active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Simulation.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera camera) return camera;
                return null;
            }
        }
    }
}
