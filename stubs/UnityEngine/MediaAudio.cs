// Stand-in for UnityEngine (Unity's engine API): audio, particle systems and the animator; they keep the state set on them.
// A source plays from Play(), or from the end of PlayDelayed's delay, for its clip's length (set by the host,
// as the scene's clip would give it), then stops; with no clip set it plays until stopped.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        bool playing;
        float start;
        public bool isPlaying => playing && Time.time >= start && (clip == null || Time.time < start + clip.length);
        public void Play() => PlayDelayed(0f);
        public void PlayDelayed(float delay) { playing = true; start = Time.time + delay; }
        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        SkinnedMeshRenderer shapeMesh;
        MinMaxCurve rateOverDistance;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public ShapeModule shape => new ShapeModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public SkinnedMeshRenderer skinnedMeshRenderer { get => ps.shapeMesh; set => ps.shapeMesh = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve rateOverDistance { get => ps.rateOverDistance; set => ps.rateOverDistance = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public class Animator : Behaviour
    {
        public string currentState { get; private set; }
        public void CrossFade(string stateName, float transitionDuration) => currentState = stateName;
    }
}
