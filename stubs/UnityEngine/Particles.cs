// Stand-in for Unity's engine, not Unity: ParticleSystem, as bookkeeping (no particles); its modules write through to it.
namespace UnityEngine
{
    public enum ParticleSystemShapeType
    {
        Cone = 4,
        Mesh = 6,
    }

    /// <summary>
    /// isPlaying is true from Play until Stop (nothing plays on awake, nothing ends by itself). The module structs
    /// (emission, shape) are views: setting a member of a copy sets it on the system, as in Unity.
    /// startColor, loop and enableEmission are the old members the game uses.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private Color m_StartColor = Color.white;
        private bool m_Loop = true;
        private bool m_EmissionEnabled = true;
        private bool m_ShapeEnabled = true;
        private ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        private Mesh m_ShapeMesh;
        [System.NonSerialized]
        private bool m_Playing;

        public bool isPlaying => m_Playing;

        public void Play() => m_Playing = true;

        public void Stop() => m_Playing = false;

        public Color startColor
        {
            get => m_StartColor;
            set => m_StartColor = value;
        }

        public bool loop
        {
            get => m_Loop;
            set => m_Loop = value;
        }

        public bool enableEmission
        {
            get => m_EmissionEnabled;
            set => m_EmissionEnabled = value;
        }

        public EmissionModule emission => new EmissionModule(this);

        public ShapeModule shape => new ShapeModule(this);

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled
            {
                get => m_System.m_EmissionEnabled;
                set => m_System.m_EmissionEnabled = value;
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled
            {
                get => m_System.m_ShapeEnabled;
                set => m_System.m_ShapeEnabled = value;
            }

            public ParticleSystemShapeType shapeType
            {
                get => m_System.m_ShapeType;
                set => m_System.m_ShapeType = value;
            }

            public Mesh mesh
            {
                get => m_System.m_ShapeMesh;
                set => m_System.m_ShapeMesh = value;
            }
        }
    }
}
