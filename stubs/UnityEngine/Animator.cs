// Stand-in for Unity's engine, not Unity: Animator, keeping the parameters it is given (nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An animator controller asset; one nobody handed in loads as a named placeholder.</summary>
    public class RuntimeAnimatorController : Object, IArtAsset
    {
        protected RuntimeAnimatorController()
        {
        }
    }

    public struct AnimatorStateInfo
    {
        internal float m_NormalizedTime;

        /// <summary>Nothing plays here: every state counts as played through once (1).</summary>
        public float normalizedTime => m_NormalizedTime;
    }

    /// <summary>
    /// Keeps the parameters: Get* give back what Set* gave (0 or false if never set). A trigger set by SetTrigger stays set,
    /// and reads true through GetBool, until ResetTrigger (no state machine consumes it). Assigning another controller
    /// clears the parameters, as a rebind does. Parameters are not copied by Instantiate.
    /// </summary>
    public class Animator : Behaviour
    {
        private RuntimeAnimatorController m_Controller;
        private float m_Speed = 1f;
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set
            {
                if (m_Controller != value)
                {
                    m_Floats.Clear();
                    m_Ints.Clear();
                    m_Bools.Clear();
                }
                m_Controller = value;
            }
        }

        public float speed
        {
            get => m_Speed;
            set => m_Speed = value;
        }

        public void SetTrigger(string name) => m_Bools[name] = true;

        public void ResetTrigger(string name) => m_Bools[name] = false;

        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool v) && v;

        public void SetInteger(string name, int value) => m_Ints[name] = value;

        public int GetInteger(string name) => m_Ints.TryGetValue(name, out int v) ? v : 0;

        public void SetFloat(string name, float value) => m_Floats[name] = value;

        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float v) ? v : 0f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_NormalizedTime = 1f };
    }
}
