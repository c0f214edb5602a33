// Stand-in for the Unity engine: rendering assets and components. Values are kept; nothing is drawn.
using System.Collections.Generic;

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
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        /// <summary>
        /// Kept apart from SetColor and GetColor; in Unity, color reads and writes the "_Color"
        /// property.
        /// </summary>
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Color GetColor(string property) { return m_colors.TryGetValue(property, out Color value) ? value : Color.black; }
        public void SetColor(string property, Color value) { m_colors[property] = value; }
        public float GetFloat(string property) { return m_floats.TryGetValue(property, out float value) ? value : 0f; }
        public void SetFloat(string property, float value) { m_floats[property] = value; }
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

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

    /// <summary>The rendering quality level is kept; nothing is drawn.</summary>
    public static class QualitySettings
    {
        public static int CurrentLevel { get; private set; } = (int)QualityLevel.Good;
        public static void SetQualityLevel(int index) { CurrentLevel = index; }
        public static int GetQualityLevel() { return CurrentLevel; }
    }
}
