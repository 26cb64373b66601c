// Stand-in for Unity's engine, not Unity: the cursor, kept as the last texture and hot spot set (nothing is drawn).
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }
        public static Vector2 hotSpot { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            hotSpot = hotspot;
        }
    }
}
