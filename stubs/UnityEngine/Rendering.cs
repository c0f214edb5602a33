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

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        private Material m_shared_material;
        private Material m_material;
        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }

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

        public Material[] sharedMaterials
        {
            get { return m_shared_material == null ? new Material[0] : new[] { m_shared_material }; }
            set { sharedMaterial = value.Length > 0 ? value[0] : null; }
        }

        public Material[] materials
        {
            get { return material == null ? new Material[0] : new[] { material }; }
            set { material = value.Length > 0 ? value[0] : null; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get; set; }
    }
}

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
    }
}
