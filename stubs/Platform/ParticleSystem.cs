// Stand-in for UnityEngine.ParticleSystem: the main module's values; nothing is emitted.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        Color _startColor = Color.white;
        float _simulationSpeed = 1f;

        public MainModule main => new MainModule(this);

        [System.Obsolete("startColor property is deprecated. Use main.startColor instead.", false)]
        public Color startColor { get => _startColor; set => _startColor = value; }

        public void Play(bool withChildren = true) { }

        // A view on its system, as in Unity: setting a copy's values changes the system.
        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public MinMaxGradient startColor { get => _ps._startColor; set => _ps._startColor = value.color; }
            public float simulationSpeed { get => _ps._simulationSpeed; set => _ps._simulationSpeed = value; }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
