// Stand-in for Unity's rendering side: Renderer, SpriteRenderer, MeshRenderer, Material, Camera (orthographic, 1920x1080) and ParticleSystem.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(Material source) { name = source.name; foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value; }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        int materialOwner;
        // The first read of material gives this renderer its own copy, as the engine does.
        public Material material
        {
            get
            {
                if (materialOwner != GetInstanceID()) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; materialOwner = GetInstanceID(); }
                return sharedMaterial;
            }
            set { sharedMaterial = value; materialOwner = GetInstanceID(); }
        }
        protected virtual Vector2 LocalSize => Vector2.one;
        public Bounds bounds
        {
            get
            {
                // Size comes from LocalSize alone, so a MeshRenderer is always a one-unit square
                // times scale, with rotation ignored and zero depth, unlike Unity, which bounds
                // the actual mesh or sprite.
                Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
        protected override Vector2 LocalSize => size;
    }

    public class MeshRenderer : Renderer { }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>
        /// Camera rotation is ignored here, unlike Unity, which turns the offset by the camera's
        /// rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = 2f * orthographicSize / Screen.height;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
        }
    }

    // Plays on activation; isPlaying stays true for its duration in scaled time. Play and Stop
    // reach the particle systems below it too.
    public sealed class ParticleSystem : Behaviour
    {
        public float duration = 1f;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && Time.time - startedAt < duration;
        public void Play() { foreach (var p in All()) { p.playing = true; p.startedAt = Time.time; } }
        public void Stop() { foreach (var p in All()) p.playing = false; }
        IEnumerable<ParticleSystem> All() => GetComponentsInChildren<ParticleSystem>(true);
        void OnEnable() { playing = true; startedAt = Time.time; }
        void OnDisable() => playing = false;
    }
}
