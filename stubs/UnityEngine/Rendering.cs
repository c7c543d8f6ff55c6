// Stand-in for UnityEngine's renderers, materials, textures, sprites and primitives (no Unity here): plain holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Texture mainTexture { get; set; }

        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;

        public void CopyPropertiesFromMaterial(Material mat)
        {
            mainTexture = mat.mainTexture;
            foreach (var p in mat.floats) floats[p.Key] = p.Value;
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials;

        public bool enabled { get; set; } = true;

        // A renderer without materials gets one default material, so material is never null.
        public Material material
        {
            // Unity's getter hands each renderer its own copy of the shared material; this one
            // returns the stored material itself, so edits through it reach every renderer holding
            // it.
            get { if (m_Materials == null || m_Materials.Length == 0) m_Materials = new[] { new Material { name = "Default-Material" } }; return m_Materials[0]; }
            set { if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        public Material[] materials { get { _ = material; return (Material[])m_Materials.Clone(); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = { Vector3.zero, Vector3.forward };

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, Mathf.Max(0, value));
        }

        public Vector3 GetPosition(int index) => positions[index];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public enum PrimitiveType { Quad = 5 }
}
