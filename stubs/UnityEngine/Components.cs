// Stand-in for Unity's plain components and assets (renderers, materials, meshes, animation, particles, audio): they keep what is set, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();   // as a model's renderer comes: with its material (view files give none)
        bool instanced;
        // Unity hands each renderer its own copy of the shared material on first use.
        public Material material
        {
            get { if (!instanced && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; instanced = true; } return sharedMaterial; }
            set { sharedMaterial = value; instanced = true; }
        }
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        public bool receiveShadows = true, useLightProbes = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public ReflectionProbeUsage reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public int vertexCount => vertices.Length;
    }
    /// <summary>
    /// Returns the shared mesh itself, so edits reach every filter using it; Unity's mesh gives
    /// each filter its own copy.
    /// </summary>
    public class MeshFilter : Component { public Mesh sharedMesh; public Mesh mesh { get => sharedMesh; set => sharedMesh = value; } }

    public class AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime, length = 1;
        public bool IsName(string name) => name == state || name == "Base Layer." + state;
    }

    // Play switches the state at once; each state's clip is taken as one second long.
    public class Animator : Behaviour
    {
        public float speed = 1;
        string state = "";
        float start, frozenAt = -1;
        /// <summary>
        /// The layer is ignored, and speed scales all elapsed time when the state is read, so
        /// changing it mid-state makes normalizedTime jump, unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; start = Time.time - normalizedTime; frozenAt = -1; }
        public void Stop() => frozenAt = Time.time;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = state, normalizedTime = ((frozenAt >= 0 ? frozenAt : Time.time) - start) * speed };
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class AnimationState { public string name; public float speed = 1; }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState playing;
        /// <summary>
        /// An unknown name makes a new state and Play always returns true; Unity gives null and
        /// false for a missing clip.
        /// </summary>
        public AnimationState this[string name] =>
            states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
        public bool Play() => Play(playing?.name ?? "");
        public bool Play(string name) { playing = this[name]; return true; }
        public void Stop() => playing = null;
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }
        // Cubic Hermite between neighbouring keys from their tangents; held flat outside the keys.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (t > b.time) continue;
                float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never turns false again; Unity clears it when the system finishes.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object { }

    // Plays nothing; it only knows whether it was started.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }
}

// Stand-in for the Unity standard-assets mesh merger: joins meshes into one, each moved by its own matrix.
public static class MeshCombineUtility
{
    public struct MeshInstance
    {
        public UnityEngine.Mesh mesh;
        public int subMeshIndex;
        public UnityEngine.Matrix4x4 transform;
        public UnityEngine.Vector4 lightmapScaleOffset;
    }

    /// <summary>
    /// Joins only positions and triangles, ignoring subMeshIndex and lightmapScaleOffset; the
    /// standard-assets merger takes just the chosen submesh and carries the other vertex data.
    /// </summary>
    public static UnityEngine.Mesh Combine(IEnumerable<MeshInstance> combines)
    {
        var v = new List<UnityEngine.Vector3>(); var tri = new List<int>();
        foreach (MeshInstance c in combines)
        {
            if (c.mesh == null) continue;
            int baseIndex = v.Count;
            foreach (var p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint(p));
            foreach (int i in c.mesh.triangles) tri.Add(i + baseIndex);
        }
        return new UnityEngine.Mesh { name = "Combined Mesh", vertices = v.ToArray(), triangles = tri.ToArray() };
    }
}
