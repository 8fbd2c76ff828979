// Stand-in for Unity's UI (UnityEngine.UI, CanvasGroup, the clipboard's TextEditor): components hold their values; nothing is drawn.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUIUtility
    {
        /// <summary>The clipboard (kept in memory).</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    // The IMGUI text editor; the code uses it to put text on the clipboard.
    public class TextEditor
    {
        public GUIContent content = new GUIContent("");
        string selected = "";
        public void SelectAll() { selected = content.text; }
        public void Copy() { GUIUtility.systemCopyBuffer = selected; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Sprite m_OverrideSprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
        public void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    /// <summary>
    /// This Button has no onClick event, unlike Unity's.
    /// </summary>
    public class Button : Selectable
    {
    }

    /// <summary>
    /// This InputField keeps only its text, with no change or end-edit events, unlike Unity's.
    /// </summary>
    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] Vector2 m_Normalized = new Vector2(0f, 1f);
        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { m_Normalized.x = Mathf.Clamp01(value); } }
        public float verticalNormalizedPosition { get { return m_Normalized.y; } set { m_Normalized.y = Mathf.Clamp01(value); } }
    }

    public class Mask : MonoBehaviour
    {
    }
}
