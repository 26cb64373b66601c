// Stand-in for Unity's engine, not Unity: renderers, materials, meshes, textures, shaders and lights, as bookkeeping (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An art asset: one nobody handed in loads as a named placeholder.</summary>
    public sealed class Mesh : Object, IArtAsset
    {
    }

    public sealed class Texture2D : Object, IArtAsset
    {
        private Texture2D()
        {
        }
    }

    /// <summary>Every shader exists here: Find gives a named placeholder (the same one for the same name).</summary>
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            if (!s_Found.TryGetValue(name ?? "", out Shader shader) || shader == null)
            {
                shader = new Shader { m_Name = name ?? "" };
                s_Found[name ?? ""] = shader;
            }
            return shader;
        }
    }

    /// <summary>
    /// An art asset keeping its properties by name: colours (color is "_Color"; one never set reads white),
    /// texture offsets and scales. Instantiate does not copy the properties; new Material(material) does.
    /// </summary>
    public class Material : Object, IArtAsset
    {
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        private Material()
        {
        }

        public Material(Shader shader)
        {
            m_Name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            m_Name = source.m_Name;
            foreach (KeyValuePair<string, Color> p in source.m_Colors)
            {
                m_Colors[p.Key] = p.Value;
            }
            foreach (KeyValuePair<string, Vector2> p in source.m_Offsets)
            {
                m_Offsets[p.Key] = p.Value;
            }
            foreach (KeyValuePair<string, Vector2> p in source.m_Scales)
            {
                m_Scales[p.Key] = p.Value;
            }
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : Color.white;

        public void SetColor(string name, Color value) => m_Colors[name] = value;

        public void SetTextureOffset(string name, Vector2 value) => m_Offsets[name] = value;

        public void SetTextureScale(string name, Vector2 value) => m_Scales[name] = value;
    }

    /// <summary>
    /// Holds materials. As in Unity, reading material or materials first gives this renderer its own copies
    /// (named "... (Instance)"), so changing them does not touch other renderers sharing the asset.
    /// </summary>
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Materials = new Material[0];
        [System.NonSerialized]
        private bool m_Instanced;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        /// <summary>The first material (null if none), the renderer's own copy.</summary>
        public Material material
        {
            get
            {
                Material[] all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set => materials = value == null ? new Material[0] : new[] { value };
        }

        /// <summary>A copy of the array of the renderer's own materials; setting it takes the given ones as they are.</summary>
        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Instanced = true;
                    for (int i = 0; i < m_Materials.Length; i++)
                    {
                        if (m_Materials[i] != null)
                        {
                            m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                        }
                    }
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Instanced = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private Mesh m_SharedMesh;

        public Mesh sharedMesh
        {
            get => m_SharedMesh;
            set => m_SharedMesh = value;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;

        public Mesh mesh
        {
            get => m_Mesh;
            set => m_Mesh = value;
        }
    }

    /// <summary>Keeps its points, widths and colours (the old SetVertexCount/SetWidth/SetColors calls the game makes included).</summary>
    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];
        private float m_StartWidth = 1f;
        private float m_EndWidth = 1f;
        private Color m_StartColor = Color.white;
        private Color m_EndColor = Color.white;

        /// <summary>Growing keeps the points there are and adds zeros; shrinking drops the last ones.</summary>
        public int positionCount
        {
            get => m_Positions.Length;
            set => System.Array.Resize(ref m_Positions, System.Math.Max(0, value));
        }

        public float startWidth
        {
            get => m_StartWidth;
            set => m_StartWidth = value;
        }

        public float endWidth
        {
            get => m_EndWidth;
            set => m_EndWidth = value;
        }

        public Color startColor
        {
            get => m_StartColor;
            set => m_StartColor = value;
        }

        public Color endColor
        {
            get => m_EndColor;
            set => m_EndColor = value;
        }

        public void SetVertexCount(int count) => positionCount = count;

        public void SetWidth(float start, float end)
        {
            m_StartWidth = start;
            m_EndWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            m_StartColor = start;
            m_EndColor = end;
        }

        /// <summary>An index outside 0..positionCount-1 logs an error and changes nothing.</summary>
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError($"LineRenderer.SetPosition index {index} out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index) => m_Positions[index];

        /// <summary>Sets the first positionCount points from the array (fewer if it is shorter); positionCount does not change.</summary>
        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, m_Positions, System.Math.Min(positions.Length, m_Positions.Length));
        }
    }

    public sealed class Light : Behaviour
    {
        private float m_Range = 10f;
        private float m_Intensity = 1f;
        private Color m_Color = Color.white;

        public float range
        {
            get => m_Range;
            set => m_Range = value;
        }

        public float intensity
        {
            get => m_Intensity;
            set => m_Intensity = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }
}
