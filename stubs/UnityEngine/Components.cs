// Stand-in for UnityEngine's plain components (no engine here): SpriteRenderer, Camera, Canvas, Animator, AudioSource, Rigidbody2D, colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        Material materialField;

        // A renderer always has a material; a blank one is made on first use.
        public Material material
        {
            get { return materialField ??= new Material { name = "Default" }; }
            set { materialField = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public int sortingOrder { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        internal static Camera mainCamera;

        // The first camera of the loaded scenes, or one made on demand.
        public static Camera main
        {
            get
            {
                if (!Object.IsNull(mainCamera) && mainCamera.gameObject.activeInHierarchy) return mainCamera;
                mainCamera = Object.FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>();
                return mainCamera;
            }
        }

        public RenderTexture targetTexture { get; set; }

        // No rendering here.
        public void Render() { }
    }

    public sealed class Canvas : Behaviour { }

    public sealed class Animator : Behaviour
    {
        // What the game set, for the host to read.
        [NonSerialized] public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        [NonSerialized] public readonly List<string> Triggers = new List<string>();

        public void SetBool(string name, bool value) => Bools[name] = value;
        public void SetTrigger(string name) => Triggers.Add(name);
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        // No sound here: nothing is ever playing.
        public bool isPlaying => false;

        public void Play() { }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D { }
}
