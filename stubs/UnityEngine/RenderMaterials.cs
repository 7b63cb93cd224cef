// Stand-in for UnityEngine (Unity's engine API): renderers, materials, property blocks and shaders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material own;

        // As in Unity: the first get makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (own == null || own.owner != this)
                {
                    own = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Standard"));
                    own.name += " (Instance)";
                    own.owner = this;
                    sharedMaterial = own;
                }
                return own;
            }
            set { own = sharedMaterial = value; if (value != null) value.owner = this; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Color color = Color.white; }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name)
        {
            // Any name gives a shader here, made on first request and reused after. Unity's
            // Shader.Find returns null for a shader it cannot find.
            if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            // Ids are numbered 1, 2, 3 in order of first request. Unity assigns its own ids, so
            // only the rule of one id per name holds for both.
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    // Values set by name or by Shader.PropertyToID id; unset ones read as zero.
    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, object> values = new Dictionary<int, object>();
        internal T Get<T>(int id) => values.TryGetValue(id, out var v) && v is T t ? t : default;
        static int Id(string name) => Shader.PropertyToID(name);

        public void Clear() => values.Clear();
        public void SetFloat(string name, float v) => values[Id(name)] = v;
        public void SetFloat(int id, float v) => values[id] = v;
        public void SetColor(string name, Color v) => values[Id(name)] = v;
        public void SetColor(int id, Color v) => values[id] = v;
        public void SetVector(string name, Vector4 v) => values[Id(name)] = v;
        public void SetVector(int id, Vector4 v) => values[id] = v;
        public void SetTexture(string name, Texture v) => values[Id(name)] = v;
        public void SetTexture(int id, Texture v) => values[id] = v;
        public float GetFloat(string name) => Get<float>(Id(name));
        public float GetFloat(int id) => Get<float>(id);
        public Color GetColor(string name) => Get<Color>(Id(name));
        public Color GetColor(int id) => Get<Color>(id);
        public Vector4 GetVector(string name) => Get<Vector4>(Id(name));
        public Vector4 GetVector(int id) => Get<Vector4>(id);
        public Texture GetTexture(int id) => Get<Texture>(id);
    }

    public class Material : Object
    {
        public Shader shader;
        public Vector2 mainTextureOffset;
        internal Renderer owner;
        readonly MaterialPropertyBlock props = new MaterialPropertyBlock();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; mainTextureOffset = source.mainTextureOffset;
            foreach (var kv in source.props.values) props.values[kv.Key] = kv.Value;
            keywords.UnionWith(source.keywords);
        }

        public Color color
        {
            get => props.values.ContainsKey(Shader.PropertyToID("_Color")) ? GetColor("_Color") : Color.white;
            set => SetColor("_Color", value);
        }
        public Texture mainTexture { get => props.Get<Texture>(Shader.PropertyToID("_MainTex")); set => SetTexture("_MainTex", value); }

        public void SetFloat(string name, float v) => props.SetFloat(name, v);
        public float GetFloat(string name) => props.GetFloat(name);
        public void SetColor(string name, Color v) => props.SetColor(name, v);
        public Color GetColor(string name) => props.GetColor(name);
        public void SetVector(string name, Vector4 v) => props.SetVector(name, v);
        public Vector4 GetVector(string name) => props.GetVector(name);
        public void SetTexture(string name, Texture v) => props.SetTexture(name, v);
        public void SetFloat(int id, float v) => props.SetFloat(id, v);
        public void SetColor(int id, Color v) => props.SetColor(id, v);
        public void SetVector(int id, Vector4 v) => props.SetVector(id, v);
        public void SetTexture(int id, Texture v) => props.SetTexture(id, v);
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
    }
}
