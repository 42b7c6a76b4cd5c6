// Stand-in for Unity's renderers, Material, Light, ParticleSystem, TextMesh, GUITexture and Gizmos
// (engine not available here): nothing is drawn or emitted; they keep what the scripts set as data.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] materials = new Material[0];

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set
            {
                if (materials.Length == 0) materials = new Material[1];
                materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])materials.Clone(); }
            set { materials = (Material[])value.Clone(); }
        }

        // The first use makes this renderer its own copy of the shared material, as in Unity.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared == null || shared.owner != this)
                {
                    Material instance = shared == null ? new Material() : new Material(shared);
                    if (shared != null) instance.name = shared.name + " (Instance)";
                    instance.owner = this;
                    sharedMaterial = instance;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Renderer owner;

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public int renderQueue { get; set; } = 2000;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            renderQueue = source.renderQueue;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; vectors.TryGetValue(name, out v); return v; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; offsets.TryGetValue(name, out v); return v; }
    }

    public class Light : Behaviour
    {
        public float range { get; set; } = 10f;
        public float intensity { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        bool playing;

        public bool loop { get; set; } = true;
        public bool isPlaying { get { return playing; } }

        // As in Unity, Play, Stop and IsAlive take the child systems along by default.
        public void Play(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren)) ps.playing = true;
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren)) ps.playing = false;
        }

        /// <summary>
        /// IsAlive here reads only the play flags, so it turns false as soon as Stop runs; in Unity
        /// a stopped system stays alive until the particles it has already emitted have died.
        /// </summary>
        public bool IsAlive(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren)) if (ps.playing) return true;
            return false;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class GUITexture : Behaviour
    {
    }

    // Draws nothing; keeps the colour and matrix set.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
