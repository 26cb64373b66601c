// Stand-in for Unity's engine, not Unity: the UnityEngine.UI namespace (just Text for now; the UI controls come later).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        private string m_Text = "";

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }
}
