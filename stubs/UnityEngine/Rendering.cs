// Stand-in for the Unity engine: rendering assets and components. Values are kept; nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        private Material m_shared_material;
        private Material m_material;
        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_shared_material; }
            set { m_shared_material = value; m_material = null; }
        }

        /// <summary>As in Unity: the first read makes this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (m_material == null && m_shared_material != null) m_material = new Material(m_shared_material);
                return m_material;
            }
            set { m_material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component { }

    public class Camera : Behaviour { }
}
