// Stand-in for the Unity engine's built-in components: sprites, cameras, animators, audio and 2D physics.
// Nothing is drawn or heard: each keeps the state that the scripts read and the engine loop drives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A blank placeholder picture with a size in world units.
    public class Sprite : Object
    {
        public Vector2 size = Vector2.one;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        Material _material;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material material { get => _material ?? (_material = new Material()); set => _material = value; }
        /// <summary>
        /// A zero-size box here; in Unity it encloses what the renderer draws.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }

        public override Bounds bounds
        {
            get
            {
                // Centred on the object's position, with rotation and the sprite's pivot left out,
                // which Unity takes into account.
                var s = sprite == null ? Vector2.zero : sprite.size;
                var l = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x * l.x), Math.Abs(s.y * l.y), 0));
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (var g in EngineLoop.AllObjects())
                    if (g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            var c = transform.position;
            // Always orthographic, and the camera's rotation and viewport rect are ignored, which
            // Unity applies.
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // Plays one clip from the moment it is enabled on an active object; the clip's events are sent
    // to its object once per play, when the played time passes them.
    public class Animator : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        internal float playedTime;
        internal int eventsSent;
        bool _updated;

        public AnimationClip clip { get => m_Clip; set => m_Clip = value; }
        /// <summary>
        /// Parameters are only stored; no state machine reads them, unlike Unity, where they drive
        /// transitions.
        /// </summary>
        public void SetBool(string name, bool value) => _bools[name] = value;

        // As in the engine, an animator turned on has no clip info until it has been updated once.
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            clip == null || !_updated ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };

        public void Update(float deltaTime) => Advance(deltaTime);

        internal override void BecameLive()
        {
            playedTime = 0;
            eventsSent = 0;
            _updated = false;
        }

        internal void Advance(float dt)
        {
            _updated = true;
            if (clip == null) return;
            playedTime += dt;
            // The clip never loops here, so each event is sent once per play; Unity sends the
            // events again on every loop of a looping clip.
            while (eventsSent < clip.events.Count && clip.events[eventsSent].time <= playedTime)
                SendMessage(clip.events[eventsSent++].functionName);
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        public bool loop;
        internal float playedTime;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            playedTime = 0;
        }

        public void Pause() => isPlaying = false;

        internal void Advance(float dt)
        {
            if (!isPlaying || loop) return;
            playedTime += dt;
            if (playedTime >= clip.length) isPlaying = false;
        }
    }

    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    // A body moves by its velocity each frame and gravity changes its velocity; there is no solver.
    public class Rigidbody2D : Component
    {
        [SerializeField] Vector2 m_Velocity;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] float m_Mass = 1f;
        [SerializeField] RigidbodyConstraints2D m_Constraints;
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
        public float mass { get => m_Mass; set => m_Mass = value; }
        public RigidbodyConstraints2D constraints { get => m_Constraints; set => m_Constraints = value; }
    }

    public class Collider2D : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        internal virtual Vector2 worldSize => Vector2.zero;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }

        internal override Vector2 worldSize
        {
            get
            {
                var l = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * l.x), Math.Abs(size.y * l.y));
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}
