/*
 * While enabled, spawns a copy of quanquan that grows from scale 1 to 1.2 and fades out over 0.8
 * seconds, then destroys it, giving a repeating pulse. quanquan must carry a CanvasGroup.
 */
using System;
using System.Collections;

using DG.Tweening;

using UnityEngine;

public class Shiny : MonoBehaviour
{
    private void OnEnable()
    {
        base.StartCoroutine(this.shiny());
    }

    private IEnumerator shiny()
    {
        for (; ; )
        {
            // Each cycle lasts 1.3 seconds, so a pulse finishes before the next one spawns.
            // Deactivating the GameObject stops the loop, and each OnEnable starts a new one.
            yield return new WaitForSeconds(0.5f);
            GameObject go = UnityEngine.Object.Instantiate(this.quanquan);
            go.transform.SetParent(base.transform, false);
            go.SetActive(true);
            go.transform.SetAsLastSibling();
            go.transform.localScale = Vector3.one;
            go.transform.DOScale(Vector3.one * 1.2f, 0.8f);
            go.GetComponent<CanvasGroup>().DOFade(0f, 0.8f).OnComplete(delegate
            {
                UnityEngine.Object.Destroy(go);
            });
            yield return new WaitForSeconds(0.8f);
        }
    }

    public CanvasGroup CG;

    public GameObject quanquan;
}
