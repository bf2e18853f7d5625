// Stand-in for the Unity engine (headless): ParticleSystem with its modules (no particles are simulated).
namespace UnityEngine
{
    public enum ParticleSystemGradientMode
    {
        Color,
        TwoColors
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        private bool m_Loop = true;
        private bool m_Prewarm;
        private bool m_PlayOnAwake = true;
        private float m_Duration = 5f;
        private MinMaxCurve m_GravityModifier;
        private MinMaxCurve m_StartLifetime = 5f;
        private MinMaxCurve m_StartSpeed = 5f;
        private MinMaxCurve m_StartRotation;
        private MinMaxCurve m_StartSize = 1f;
        private MinMaxGradient m_StartColor = new MinMaxGradient { mode = ParticleSystemGradientMode.Color, colorMin = Color.white, colorMax = Color.white };
        private int m_MaxParticles = 1000;
        private MinMaxCurve m_RateOverTime = 10f;
        private float m_ShapeAngle = 25f;
        private float m_ShapeRadius = 1f;
        private bool m_IsPlaying;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        private void Awake()
        {
            if (GetComponent<ParticleSystemRenderer>() == null)
            {
                gameObject.AddComponent<ParticleSystemRenderer>();
            }
            if (m_PlayOnAwake)
            {
                m_IsPlaying = true;
            }
        }

        /// <summary>
        /// Play and Stop only set a flag and nothing is emitted, unlike Unity, which simulates
        /// particles.
        /// </summary>
        public void Play() { m_IsPlaying = true; }
        public void Stop() { m_IsPlaying = false; }
        /// <summary>
        /// Empty here, since no particles exist; Unity removes all live particles.
        /// </summary>
        public void Clear() { }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant) { constantMin = constant; constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
        }

        public struct MainModule
        {
            private readonly ParticleSystem s;

            internal MainModule(ParticleSystem system) { s = system; }

            public bool loop { get { return s.m_Loop; } set { s.m_Loop = value; } }
            public bool prewarm { get { return s.m_Prewarm; } set { s.m_Prewarm = value; } }
            public bool playOnAwake { get { return s.m_PlayOnAwake; } set { s.m_PlayOnAwake = value; } }
            public float duration { get { return s.m_Duration; } set { s.m_Duration = value; } }
            public MinMaxCurve gravityModifier { get { return s.m_GravityModifier; } set { s.m_GravityModifier = value; } }
            public MinMaxCurve startLifetime { get { return s.m_StartLifetime; } set { s.m_StartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return s.m_StartSpeed; } set { s.m_StartSpeed = value; } }
            public MinMaxCurve startRotation { get { return s.m_StartRotation; } set { s.m_StartRotation = value; } }
            public MinMaxCurve startSize { get { return s.m_StartSize; } set { s.m_StartSize = value; } }
            public MinMaxGradient startColor { get { return s.m_StartColor; } set { s.m_StartColor = value; } }
            public int maxParticles { get { return s.m_MaxParticles; } set { s.m_MaxParticles = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem s;

            internal EmissionModule(ParticleSystem system) { s = system; }

            public MinMaxCurve rateOverTime { get { return s.m_RateOverTime; } set { s.m_RateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem s;

            internal ShapeModule(ParticleSystem system) { s = system; }

            public float angle { get { return s.m_ShapeAngle; } set { s.m_ShapeAngle = value; } }
            public float radius { get { return s.m_ShapeRadius; } set { s.m_ShapeRadius = value; } }
        }
    }
}
