// Stand-in for Unity's engine, not Unity: RectTransform, the Transform of UI objects.
namespace UnityEngine
{
    /// <summary>
    /// A Transform for UI objects. Adding one to a GameObject (directly or through [RequireComponent] of a UI control)
    /// replaces its plain Transform in place, keeping position, rotation, scale, parent (at the same sibling index) and children;
    /// the old Transform then counts as destroyed.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        internal static RectTransform Adopt(GameObject go)
        {
            Transform old = go.m_Transform;
            if (old is RectTransform existing)
            {
                return existing;
            }
            var rt = new RectTransform
            {
                m_GameObject = go,
                m_Awoken = old.m_Awoken,
                m_LocalPosition = old.m_LocalPosition,
                m_LocalRotation = old.m_LocalRotation,
                m_LocalScale = old.m_LocalScale,
                m_Parent = old.m_Parent,
            };
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            if (!(old.m_Parent is null))
            {
                int index = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[index] = rt;
            }
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            return rt;
        }
    }
}
