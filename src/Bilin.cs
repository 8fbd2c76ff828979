/*
 * Plays a looping pop animation over three objects and opens the tip form on request. Each step
 * scales one object from zero to three times its size over 0.3 s, snaps it back to zero when the
 * tween completes, then waits 0.3 s before the next step.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bilin : MonoBehaviour {
    public GameObject bl1;
    public GameObject bl2;
    public GameObject bl3;

    void OnEnable() {
    }


    /// <summary>
    /// One pass runs bl1, bl3, bl1, bl2, bl3, bl2, six steps of 0.3 s, so each cycle lasts 1.8 s
    /// and repeats until the coroutine is stopped.
    /// </summary>
    IEnumerator bilin() {
        while (true) {


            bl1.transform.DOScale(Vector3.one * 3, 0.3f) .ChangeStartValue(Vector3.zero).OnComplete(() => { bl1.transform.localScale = Vector3.zero; }) ;
            yield return new WaitForSeconds(0.3f);
            bl3.transform.DOScale(Vector3.one * 3, 0.3f).ChangeStartValue(Vector3.zero).OnComplete(() => { bl3.transform.localScale = Vector3.zero; });
            yield return new WaitForSeconds(0.3f);
            bl1.transform.DOScale(Vector3.one * 3, 0.3f).ChangeStartValue(Vector3.zero).OnComplete(() => { bl1.transform.localScale = Vector3.zero; });
            yield return new WaitForSeconds(0.3f);
            bl2.transform.DOScale(Vector3.one * 3, 0.3f).ChangeStartValue(Vector3.zero).OnComplete(() => { bl2.transform.localScale = Vector3.zero; });
            yield return new WaitForSeconds(0.3f);
            bl3.transform.DOScale(Vector3.one * 3, 0.3f).ChangeStartValue(Vector3.zero).OnComplete(() => { bl3.transform.localScale = Vector3.zero; });
            yield return new WaitForSeconds(0.3f);
            bl2.transform.DOScale(Vector3.one * 3, 0.3f).ChangeStartValue(Vector3.zero).OnComplete(() => { bl2.transform.localScale = Vector3.zero; });
            yield return new WaitForSeconds(0.3f);

        }
    }


    /// <summary>
    /// Opens the tip grid, then reports the click to NewPlayer.
    /// </summary>
    public void ShowTip() {
        TipGridForm.Create();
        NewPlayer.StarClick();
    }
}
