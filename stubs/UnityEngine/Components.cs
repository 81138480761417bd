// Stand-in for the Unity engine (not Unity's code): the built-in components and assets that the
// scripts use, as plain state holders, with AudioSource playing in time and Camera.main.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private int _samples, _frequency;
        public float length => _frequency > 0 ? (float)_samples / _frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, _samples = lengthSamples, _frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, playOnAwake = true;
        private bool _playing, _paused;
        private float _position, _oneShotLeft;

        public bool isPlaying => (_playing || _oneShotLeft > 0f) && !_paused;
        /// <summary>Not Unity's: what the host's show prints.</summary>
        public bool isPaused => _paused;

        public void Play()
        {
            if (_paused)
            {
                _paused = false;
                return;
            }
            if (clip == null) return;
            _playing = true;
            _position = 0f;
        }

        public void Pause() => _paused = _playing || _oneShotLeft > 0f;
        public void UnPause() => _paused = false;

        public void Stop()
        {
            _playing = _paused = false;
            _position = _oneShotLeft = 0f;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null) _oneShotLeft = Math.Max(_oneShotLeft, oneShot.length);
        }

        private void OnEnable()
        {
            if (playOnAwake) Play();
        }

        // Sound runs in real time, whatever the time scale.
        private void Update()
        {
            if (_paused) return;
            _oneShotLeft = Math.Max(0f, _oneShotLeft - Host.FrameTime);
            if (!_playing) return;
            _position += Host.FrameTime;
            if (_position < clip.length) return;
            if (loop) _position = 0f;
            else Stop();
        }
    }

    public class AudioListener : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class Collision
    {
        public Transform transform;
    }

    public class Light : Behaviour { }

    public class Projector : Behaviour { }

    public class Renderer : Component
    {
        private Material _material;
        public bool enabled = true;
        public Material material { get => _material ??= new Material(); set => _material = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => _textures[name] = value;
        public Texture GetTexture(string name) => _textures.TryGetValue(name, out var t) ? t : null;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        private Vector2[] _uv = new Vector2[0];
        public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => _uv = (Vector2[])value.Clone(); }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => _bools[name] = value;
    }
}
