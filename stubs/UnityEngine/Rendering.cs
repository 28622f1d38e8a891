// Stand-in for Unity's rendering assets and renderers (Renderer, MeshRenderer, SkinnedMeshRenderer,
// Material, Shader, Sprite, Font, FontStyle): they hold their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Normal is defined here; Unity's FontStyle also has Bold, Italic and BoldAndItalic.
    /// </summary>
    public enum FontStyle
    {
        Normal = 0
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader, made on first request and cached, whereas Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!sShaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                sShaders[name] = shader;
            }
            return shader;
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        private Dictionary<string, Vector2> mTextureScales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
            mTextureScales = new Dictionary<string, Vector2>(source.mTextureScales);
        }

        internal Material()
        {
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        public Vector2 GetTextureScale(string name)
        {
            Vector2 scale;
            return mTextureScales.TryGetValue(name, out scale) ? scale : Vector2.one;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            mTextureScales[name] = value;
        }
    }

    public class Renderer : Component
    {
        private Material mSharedMaterial;
        [NonSerialized]
        private Material mInstance;

        // Reading gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = mSharedMaterial != null ? new Material(mSharedMaterial) : new Material(Shader.Find("Standard"));
                    mInstance.name = mInstance.name + " (Instance)";
                }
                return mInstance;
            }
            set
            {
                mSharedMaterial = value;
                mInstance = value;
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
