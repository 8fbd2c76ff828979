using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A hand that taps a few times at a point on the UI canvas, then goes away.
/// </summary>
public class HandTip : MonoBehaviour
{
    private void Awake()
    {
        transform.SetParent(UICanvas.instance.transform, false);
    }

    private void Update()
    {
        transform.SetAsLastSibling();
    }

    public static HandTip Create()
    {
        return PrefabManager.New("HandTip").GetComponent<HandTip>();
    }

    /// <summary>
    /// n taps, each a 0.5 s press and release at position.
    /// </summary>
    public void Run(Vector3 position, int n)
    {
        transform.position = position;
        StartCoroutine(run(n));
    }

    IEnumerator run(int n)
    {
        for (int i = 0; i < n; i++)
        {
            transform.DOScale(Vector3.one * 0.8f, 0.25f).ChangeStartValue(Vector3.one).OnComplete(() => {
                transform.DOScale(Vector3.one, 0.25f);
            });
            yield return new WaitForSeconds(0.5f);
        }
        Destroy(gameObject);
    }
}
