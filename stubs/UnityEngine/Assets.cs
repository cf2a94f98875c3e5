// Stand-in for UnityEngine's asset types Sprite, Texture, Texture2D, Material and Shader: plain data holders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Pixels kept in memory, row by row from the bottom; Apply does nothing.</summary>
    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Color[] GetPixels()
        {
            // Pixels never set, or set with a count other than width times height, are replaced by
            // a fresh array of transparent black, which is what the caller gets back.
            if (_pixels == null || _pixels.Length != width * height)
            {
                _pixels = new Color[width * height];
            }
            return (Color[])_pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            _pixels = (Color[])colors.Clone();
        }

        public void Apply()
        {
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        /// <summary>A stable id per property name, as Unity's.</summary>
        public static int PropertyToID(string name)
        {
            lock (_ids)
            {
                int id;
                if (!_ids.TryGetValue(name, out id))
                {
                    // Ids count up from 1 in order of first request, so the first name asked for
                    // gets 1 and the second 2, and the values depend on call order.
                    id = _ids.Count + 1;
                    _ids[name] = id;
                }
                return id;
            }
        }
    }

    /// <summary>Colours by shader property; "_Color" is <see cref="color"/>; unset colours read as white.</summary>
    public class Material : Object
    {
        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy, named like Unity's instances.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name + " (Instance)";
            _colors = new Dictionary<int, Color>(source._colors);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Color GetColor(string name)
        {
            return GetColor(Shader.PropertyToID(name));
        }

        public Color GetColor(int nameID)
        {
            Color value;
            return _colors.TryGetValue(nameID, out value) ? value : Color.white;
        }

        public void SetColor(string name, Color value)
        {
            SetColor(Shader.PropertyToID(name), value);
        }

        public void SetColor(int nameID, Color value)
        {
            _colors[nameID] = value;
        }
    }
}
