// Stand-in for Unity's built-in components and assets that the games touch: sprites and their
// renderer, the animator, audio clips and sources, and the particle system. Nothing is drawn or
// heard; each keeps the state the games set and read, and a played sound reaches the host.
namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
        public int sortingOrder;
    }

    /// <summary>Plays no clips.</summary>
    public sealed class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Engine.PlaySound(clip);
    }

    /// <summary>Plays for its duration from when its object becomes active in the scene.</summary>
    public sealed class ParticleSystem : Component
    {
        public float duration = 1;
        float startTime;

        internal override void Activated() => startTime = Time.time;

        public bool IsAlive() => Time.time < startTime + duration;
    }
}
