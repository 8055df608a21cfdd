// Stand-in for UnityEngine asset and renderer classes: Sprite, Texture, Texture2D, RenderTexture, Material, Renderer,
// SpriteRenderer, MeshRenderer, RenderSettings, AudioClip, ScriptableObject; UnityEngine.Video and UnityEngine.Audio
// (Unity engine, not available here). Art is blank: a name, a size, pixels in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class Material : Object { }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        protected Color[] pixels = new Color[0];
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        protected void Allocate(int w, int h, Color fill)
        {
            width = w; height = h; pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = fill;
        }
        internal Color Pixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : Color.clear;
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored here, while Unity allocates mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat; Allocate(width, height, Fix(Color.clear));
        }
        // Formats without alpha keep every pixel opaque.
        Color Fix(Color c) { if (format == TextureFormat.RGB24) c.a = 1; return c; }
        public Color GetPixel(int x, int y) => Pixel(Mathf.Clamp(x, 0, width - 1), Mathf.Clamp(y, 0, height - 1));
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = Fix(color); }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < colors.Length; i++) pixels[i] = Fix(colors[i]);
        }
        // Copies from RenderTexture.active (the blank screen, black, when none is active) into this texture.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var src = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, src != null ? src.Pixel((int)source.x + x, (int)source.y + y) : Color.black);
        }
        /// <summary>
        /// Empty here because the pixels live only in memory, while Unity uploads the changed
        /// pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        /// <summary>
        /// depth is ignored here, while Unity uses it for the bits of the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { Allocate(width, height, Color.black); }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        [SerializeField] bool m_Enabled = true;
        public Material material { get => m_Material; set => m_Material = value; }
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public VideoSource source { get; set; }
        public string url { get; set; }
        public VideoClip clip { get; set; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();
        /// <summary>
        /// Always stores the value and returns true in this stub, while Unity returns false when no
        /// exposed parameter has that name.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
        // the exposed parameter that the mixer asset routes to its master volume, in decibels (0 is full volume)
        public string volumeParameter { get; set; }
        internal float Level => volumeParameter != null && GetFloat(volumeParameter, out float db) ? Mathf.Pow(10, db / 20) : 1;
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}
