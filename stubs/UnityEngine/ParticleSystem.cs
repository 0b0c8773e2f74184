// Unity engine stand-in: ParticleSystem (play state and the main module's start size and colour).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying;
        float size = 1;
        Color color = Color.white;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem ps;
            public MainModule(ParticleSystem ps) { this.ps = ps; }
            public float startSize { get => ps.size; set => ps.size = value; }
            public Color startColor { get => ps.color; set => ps.color = value; }
        }
    }
}
