using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A short message in the middle of the UI canvas.
/// </summary>
public class TagText : MonoBehaviour
{
    public static GameObject PREFAB = null;

    private Text Info;
    private CanvasGroup CG;

    private void Awake()
    {
        Info = GetComponent<Text>();
        CG = GetComponent<CanvasGroup>();
        transform.SetParent(UICanvas.instance.transform, false);
    }

    private void Update()
    {
        transform.SetAsLastSibling();
    }

    public static TagText Create()
    {
        return Instantiate(PREFAB).GetComponent<TagText>();
    }

    /// <summary>
    /// Shown for 1.5 s, then faded out over 0.5 s and removed.
    /// </summary>
    public void Set(string text)
    {
        Info.text = text;
        CG.DOFade(1, 1.5f).SetUpdate(true).OnComplete(() => {
            CG.DOFade(0, 0.5f).SetUpdate(true).OnComplete(() => {
                Destroy(gameObject);
            });
        });
    }
}
