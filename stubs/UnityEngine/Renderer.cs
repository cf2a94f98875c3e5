// Stand-in for UnityEngine's Renderer, MeshRenderer, SpriteRenderer and MaterialPropertyBlock: data holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Renderers here only hold state: material hands out a per-renderer copy, bounds comes from
    /// localBounds and the transform, and property blocks carry colors alone, while Unity's
    /// MaterialPropertyBlock also takes floats, vectors, matrices and textures.
    /// </summary>
    public class Renderer : Component
    {
        private bool _enabled = true;
        private Material _sharedMaterial;
        private bool _materialInstanced;
        private Dictionary<int, Color> _propertyColors = new Dictionary<int, Color>();

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public int sortingOrder { get; set; }

        /// <summary>Size of the drawn mesh in local space; a unit cube unless set.</summary>
        public Bounds localBounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set
            {
                _sharedMaterial = value;
                _materialInstanced = false;
            }
        }

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!_materialInstanced && _sharedMaterial != null)
                {
                    _sharedMaterial = new Material(_sharedMaterial);
                    _materialInstanced = true;
                }
                return _sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        /// <summary>World-space box around localBounds under the transform's position, rotation and scale.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = localBounds;
                Vector3 scale = transform.lossyScale;
                Quaternion rotation = transform.rotation;
                Vector3 e = Vector3.Scale(local.extents, scale);
                Vector3 ax = Abs(rotation * new Vector3(e.x, 0f, 0f));
                Vector3 ay = Abs(rotation * new Vector3(0f, e.y, 0f));
                Vector3 az = Abs(rotation * new Vector3(0f, 0f, e.z));
                Vector3 center = transform.position + rotation * Vector3.Scale(local.center, scale);
                return new Bounds(center, (ax + ay + az) * 2f);
            }
        }

        private static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.Colors = new Dictionary<int, Color>(_propertyColors);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _propertyColors = new Dictionary<int, Color>(properties.Colors);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Setting sprite leaves bounds unchanged here, while Unity sizes a SpriteRenderer's bounds
    /// from its sprite.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    /// <summary>Per-renderer shader values that override the material's.</summary>
    public class MaterialPropertyBlock
    {
        internal Dictionary<int, Color> Colors = new Dictionary<int, Color>();

        public void SetColor(string name, Color value)
        {
            SetColor(Shader.PropertyToID(name), value);
        }

        public void SetColor(int nameID, Color value)
        {
            Colors[nameID] = value;
        }
    }
}
