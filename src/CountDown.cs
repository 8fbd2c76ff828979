/*
 * Shows a remaining-time banner on either the player's canvas or the AI's canvas, caching one
 * banner per canvas. Set writes the target canvas into MyCanvas.Main before spawning, because
 * Awake reads it to pick the parent and the slot to fill. Set then writes the time into that
 * slot's text. Start opens the background and pops in the text, then fades both; the banner
 * destroys itself after about 1.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class CountDown : MonoBehaviour
{
    public Image Bg;
    public Text Info;

    /// <summary>
    /// instance is the banner most recently created or selected; instance1 belongs to UICanvas and
    /// instance2 to AICanvas.
    /// </summary>
    private static CountDown instance;
    private static CountDown instance1;
    private static CountDown instance2;
    public static void Set(int t,MyCanvas mc)
    {
        // This must be assigned before PrefabManager.New, since the new banner's Awake reads it.
        MyCanvas.Main = mc;
        if (mc == UICanvas.instance)
        {
            if (instance1 == null)
                PrefabManager.New("CountDown");
            instance = instance1;
        }
        else if (mc == AICanvas.instance)
        {
            if (instance2 == null)
                PrefabManager.New("CountDown");
            instance = instance2;
        }
        // For example, t = 5 gives "剩余时间：5s".
        instance.Info.text = "剩余时间：" + t + "s";
    }

    private void Awake()
    {
        instance = this;
        transform.SetParent(MyCanvas.Main.transform, false);
        if (MyCanvas.Main == UICanvas.instance)
        {
            instance1 = this;
        }
        else if (MyCanvas.Main == AICanvas.instance)
        {
            instance2 = this;
        }
    }


    IEnumerator Start()
    {
        Info.transform.localScale = Vector3.zero;
        // The background starts flat on Y and opens to full height over 0.16 s.
        Bg.transform.localScale = new Vector3(1, 0, 1);
        Bg.transform.DOScaleY(1, 0.16f).OnComplete(()=>
        {
            // Tweening the colour to its own value acts as a 0.32 s hold before the 1 s fade; 0.16
            // + 0.32 + 1 s comes to the 1.48 s lifetime.
            Bg.DOColor(Bg.color, 0.32f).OnComplete(()=>
            {
                Bg.DOColor(new Color(Bg.color.r, Bg.color.g, Bg.color.b, 0), 1f).OnComplete(()=>
                {
                    Destroy(gameObject);
                });
            });
        });

        // The text starts popping in 0.08 s after the background begins to open.
        yield return new WaitForSeconds(0.08f);
        Info.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            Info.DOColor(Info.color, 0.3f).OnComplete(()=> {
                // The text holds for 0.3 s and then fades out over 0.8 s.
                Info.DOColor(new Color(Info.color.r, Info.color.g, Info.color.b, 0), 0.8f);
            });
        });
    }

    private void Update()
    {
        transform.SetAsLastSibling();
    }
}
