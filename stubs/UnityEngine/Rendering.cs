// Stand-in for Unity's renderers, materials and textures: they only hold their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => values.TryGetValue(name, out object v) && v is Color c ? c : default;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>This renderer's own materials (Unity makes them instances on first use).</summary>
        public Material[] materials = new Material[0];

        /// <summary>The first material, as sharedMaterial: this renderer's materials are its own.</summary>
        public Material material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }

        public Material sharedMaterial
        {
            get => materials.Length > 0 ? materials[0] : null;
            set
            {
                if (materials.Length == 0)
                    materials = new Material[1];
                materials[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
