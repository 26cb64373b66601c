// Stand-in for Unity's engine, not Unity: the camera's perspective projection between the screen and the world.
using System;

namespace UnityEngine
{
    /// <summary>A perspective camera looking down its transform's forward, filling the Screen.</summary>
    public partial class Camera
    {
        internal float m_FieldOfView = 60f;
        internal float m_NearClipPlane = 0.3f;

        /// <summary>The vertical view angle in degrees.</summary>
        public float fieldOfView
        {
            get => m_FieldOfView;
            set => m_FieldOfView = value;
        }

        public float nearClipPlane
        {
            get => m_NearClipPlane;
            set => m_NearClipPlane = value;
        }

        /// <summary>Width over height of the Screen.</summary>
        public float aspect => (float)Screen.width / Screen.height;

        private float TanHalfFov => (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>The ray from the near plane through a screen point (pixels from the bottom left; z is ignored).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = TanHalfFov;
            var view = new Vector3((2f * pos.x / Screen.width - 1f) * tan * aspect, (2f * pos.y / Screen.height - 1f) * tan, 1f);
            Transform t = transform;
            Quaternion r = t.rotation;
            return new Ray(t.position + r * (view * m_NearClipPlane), r * view);
        }

        /// <summary>The inverse of ScreenPointToRay: pixels from the bottom left, z the depth along the view.</summary>
        internal Vector3 WorldToScreen(Vector3 world)
        {
            Transform t = transform;
            Vector3 v = Quaternion.Inverse(t.rotation) * (world - t.position);
            float tan = TanHalfFov;
            float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
            float x = (v.x / (z * tan * aspect) + 1f) * 0.5f * Screen.width;
            float y = (v.y / (z * tan) + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, v.z);
        }
    }
}
