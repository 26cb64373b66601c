// Stand-in for Unity's engine, not Unity: Camera, with Camera.main (its projection is in CameraProjection.cs).
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active scene object tagged "MainCamera"; null if none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera), false))
                {
                    var cam = (Camera)o;
                    if (cam.m_Enabled && cam.m_GameObject.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }
    }
}
