// Stand-in for Unity's engine, not Unity: art assets, kept as named placeholders (nothing is drawn).
namespace UnityEngine
{
    public class Sprite : Object, IArtAsset
    {
    }
}
