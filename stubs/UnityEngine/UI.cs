// Stand-in for Unity's UI (UnityEngine.UI, CanvasGroup, UnityEvent, the clipboard's TextEditor): components hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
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
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Sprite m_OverrideSprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // Interactable when its own flag is set and no CanvasGroup above it says otherwise.
        public bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        public void OnPointerClick(PointerEventData eventData) { if (enabled && gameObject.activeInHierarchy && IsInteractable()) m_OnClick.Invoke(); }
    }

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
