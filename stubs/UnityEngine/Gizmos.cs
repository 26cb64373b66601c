// Stand-in for Unity's engine, not Unity: Gizmos, which draw nothing (the colour is kept).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawIcon(Vector3 center, string name)
        {
        }

        public static void DrawIcon(Vector3 center, string name, bool allowScaling)
        {
        }
    }
}
