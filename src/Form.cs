/*
 * Base for popups: Awake attaches the form to the shared UI canvas and animates it in, Close fades
 * it out and destroys it, and a click on its own background closes it when clickOutClose is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Form : MonoBehaviour ,IPointerClickHandler{

    public GameObject window;
    public CanvasGroup CG;
    public bool clickOutClose = true;

	// Use this for initialization
    protected void Awake () {
        transform.SetParent(UICanvas.instance.transform,false);
        // SetUpdate(true) runs the tweens on unscaled time, so they play even while the game is
        // paused.
        if (window != null)
            window.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).ChangeStartValue(Vector3.zero).SetUpdate(true);
        if (CG != null) {
            CG.alpha = 0;
            CG.DOFade(1, 0.6f).ChangeStartValue(0).SetUpdate(true) ;
        }
	}

    public virtual void Close() {
        if (CG != null) {
            // PauseBoard stays up for the 0.6 s fade and closes together with the destroy.
            PauseBoard.Create();
            CG.DOFade(0, 0.6f).ChangeStartValue(1).SetUpdate(true).OnComplete(()=> {
                Destroy(gameObject);
                PauseBoard.Close();
            }) ;

        } else {
            Destroy(gameObject);
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (clickOutClose) {
            // rawPointerPress equals this object only when the press hit the backdrop itself, not
            // a child such as the window.
            if( eventData.rawPointerPress == gameObject) {
                Close();
            }
        }
    }
}
