// Stand-in for UnityEngine's asset types (no engine here): Sprite, Texture2D, RenderTexture, Material, AudioClip, TextAsset, AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public Texture2D texture { get; private set; }

        /// <summary>
        /// Rect and pivot are ignored and only the texture is kept, unlike Unity, whose sprite
        /// keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public enum TextureFormat { RGB24 = 3 }

    public sealed class Texture2D : Object
    {
        internal Texture2D() { }

        /// <summary>
        /// Size, format and mip flag are ignored, unlike Unity, whose texture keeps them.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }

        // No pixels here: reading and applying do nothing.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public sealed class RenderTexture : Object
    {
        internal RenderTexture() { }

        public RenderTexture(int width, int height, int depth) { }

        public static RenderTexture active { get; set; }
    }

    public sealed class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material() { }

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public class TextAsset : Object
    {
        internal TextAsset() : this("") { }

        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    [Serializable]
    public class AnimationCurve
    {
        // A curve has no keys without a scene file: it stays at 1.
        public float Evaluate(float time) => 1f;
    }
}
