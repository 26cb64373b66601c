// Stand-in for Unity's engine, not Unity: AsyncOperation and ResourceRequest (Resources.LoadAsync), done from the next frame on.
namespace UnityEngine
{
    /// <summary>Done from the frame after the one it was started in; a coroutine yielding it resumes then.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private readonly int m_StartFrame = Engine.s_FrameCount;

        public bool isDone => Engine.s_FrameCount > m_StartFrame;

        public float progress => isDone ? 1f : 0f;
    }

    public class ResourceRequest : AsyncOperation
    {
        private readonly Object m_Asset;

        internal ResourceRequest(Object asset)
        {
            m_Asset = asset;
        }

        /// <summary>The loaded asset (null if none); as in Unity, reading it early waits for the load, so it is always there.</summary>
        public Object asset => m_Asset;
    }
}
