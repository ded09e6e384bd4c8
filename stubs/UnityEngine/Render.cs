// Stand-in for Unity's rendering: nothing is drawn. Renderers, materials, lights, cameras and particle
// systems keep the values the scripts set, so that the host and tests can read them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        /// <summary>
        /// Copies only the name and color, whereas Unity's copy constructor takes every property of
        /// the source, so floats and texture offsets set on the source start empty in the copy.
        /// </summary>
        public Material(Material source) { name = source.name; color = source.color; }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        /// <summary>
        /// Only the color is blended here, while Unity's Material.Lerp also interpolates the
        /// material's float values.
        /// </summary>
        public void Lerp(Material start, Material end, float t) => color = Color.Lerp(start.color, end.color, t);
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : default;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [System.NonSerialized] bool ownMaterial;

        // As in Unity, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = false; }
        }
    }

    public class Sprite : Object { }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
        public float shadowStrength = 1;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor;
    }

    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool playing;
        /// <summary>How many particles Emit was asked for in all.</summary>
        [System.NonSerialized] public int emitted;
        public bool emissionEnabled = true;
        public bool forceEnabled;
        public float emissionRate = 10;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Emit(int count) => emitted += count;
        public EmissionModule emission => new EmissionModule(this);
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }

        public struct ForceOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal ForceOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.forceEnabled; set => system.forceEnabled = value; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.AI
{
    // While enabled, the agent walks its transform straight toward its destination at its speed.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8;
        public float stoppingDistance;
        [System.NonSerialized] Vector3? target;

        public Vector3 destination { get => target ?? transform.position; set => target = value; }
        /// <summary>
        /// Always returns true and needs no NavMesh, whereas Unity returns false when the
        /// destination cannot be set.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public Vector3 velocity { get; private set; }

        internal void Step(float dt)
        {
            Vector3 before = transform.position;
            if (target.HasValue && Vector3.Distance(before, target.Value) > stoppingDistance)
                transform.position = Vector3.MoveTowards(before, target.Value, speed * dt);
            velocity = dt > 0 ? (transform.position - before) / dt : Vector3.zero;
        }
    }
}
