// Stand-in for UnityEngine's asset types (no engine here): Sprite, Texture2D, RenderTexture, Material, AudioClip, TextAsset, AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public enum TextureFormat { RGB24 = 3 }

    public sealed class Texture2D : Object
    {
        internal Texture2D() { }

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
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color v) ? v : new Color(0, 0, 0, 0);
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

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() : this(new Keyframe[0]) { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        // Straight lines between the keys (held flat past the ends); 1 when there are no keys.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 1f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time > keys[i].time) continue;
                Keyframe a = keys[i - 1], b = keys[i];
                return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
