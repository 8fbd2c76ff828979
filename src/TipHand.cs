/*
 * Drives a single tutorial hand pointer. DoMove slides it between two points, looping by default.
 * DoClick moves it onto a point while shrinking, then reverses both tweens and drops a click
 * ripple behind it. Both first kill any earlier tweens so only one animation drives the transform.
 * Pause deactivates the hand, Hide and Show only change its alpha, and Remove kills the tweens and
 * destroys it.
 */
using DG.Tweening;
using UnityEngine;

public class TipHand : MonoBehaviour
{
    public GameObject ClickEffect;

    public static TipHand instance = null;
    private CanvasGroup CG;

    private Tween moveTween;
    private Tween scaleTween;

    private void Awake()
    {
        instance = this;
        CG = GetComponent<CanvasGroup>();
    }

    private void Start()
    {
        // The hand stays inactive until DoMove or DoClick reactivates it.
        Pause();
    }

    private void Update()
    {
    }

    public void Hide()
    {
        CG.alpha = 0;
    }

    public void Show()
    {
        CG.alpha = 1;
    }

    public void DoMove(Vector3 start, Vector3 end, float time, bool loop = true)
    {
        // This is needed because Pause deactivates the object.
        gameObject.SetActive(true);
        if (moveTween != null)
            moveTween.Kill();
        if (scaleTween != null)
            scaleTween.Kill();
        // With loop the move repeats indefinitely, otherwise it plays once.
        moveTween = transform.DOMove(end, time).ChangeStartValue(start).SetLoops(loop ? -1 : 1);
    }

    public void DoClick(Vector3 position,float time)
    {
        gameObject.SetActive(true);
        if (moveTween != null)
            moveTween.Kill();
        if (scaleTween != null)
            scaleTween.Kill();
        // The move starts one unit right and one down of the target. Auto-kill is off so
        // OnComplete can play it backwards, and scaleTween, assigned below with the same duration,
        // exists by then.
        moveTween = transform.DOMove(position, time).ChangeStartValue(position + Vector3.right * 1f + Vector3.down * 1f).SetAutoKill(false).OnComplete(()=> {
            moveTween.PlayBackwards();
            scaleTween.PlayBackwards();
            GameObject go = Instantiate(ClickEffect);
            go.transform.SetParent(UICanvas.instance.transform, false);
            go.transform.position = transform.position;
            go.SetActive(true);
            // One sibling index lower draws the ripple just beneath the hand.
            go.transform.SetSiblingIndex(transform.GetSiblingIndex() - 1);
            go.transform.DOScale(Vector3.one * 1.2f, 0.5f);
            // The ripple is destroyed when its fade reaches 0.5, so it vanishes half transparent
            // while still growing toward 1.2.
            go.GetComponent<CanvasGroup>().DOFade(0.5f, 0.5f).OnComplete(()=> {
                Destroy(go);
            });
        });
        scaleTween = transform.DOScale(Vector3.one * 0.9f, time).ChangeStartValue(Vector3.one).SetAutoKill(false);
    }

    public void Pause()
    {
        if (moveTween != null)
            moveTween.Pause();
        if (scaleTween != null)
            scaleTween.Pause();
        // The tweens are paused explicitly, since deactivating the object alone does not stop
        // DOTween tweens.
        gameObject.SetActive(false);
    }

    public void Remove()
    {
        Pause();
        if (moveTween != null)
            moveTween.Kill();
        if (scaleTween != null)
            scaleTween.Kill();
        Destroy(gameObject);
    }
}
