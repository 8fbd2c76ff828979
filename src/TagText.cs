using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A short message in the middle of the UI canvas. Only one is shown at a time: Create returns the
/// message still on screen, and each Set restarts its hold and fade.
/// </summary>
public class TagText : MonoBehaviour
{
    public static GameObject PREFAB = null;
    static TagText instance = null;

    private Text Info;
    private CanvasGroup CG;
    private Tween tween;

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
        if (instance == null)
        {
            instance = (Instantiate(PREFAB) as GameObject).GetComponent<TagText>();
        }
        return instance;
    }

    /// <summary>
    /// Shown for 1.5 s, then faded out over 0.5 s and removed. Unscaled time, so it also works
    /// while the game is paused.
    /// </summary>
    public void Set(string text)
    {
        if (tween != null)
            tween.Kill();
        Info.text = text;
        CG.alpha = 1;
        tween = CG.DOFade(1, 1.5f).SetUpdate(true).OnComplete(() => {
            tween = CG.DOFade(0, 0.5f).SetUpdate(true).OnComplete(() => {
                instance = null;
                Destroy(gameObject);
            });
        });
    }
}
