/*
 * Keeps one floating combo counter per Grid. Create plays a ComboEffect at the grid, then either
 * bumps the grid's existing tag or spawns a new one 200 units up. Add kills whatever tween is
 * running, counts the hit and pops the scale, then hands off to Remove's fade-out, which destroys
 * the tag. An Add arriving during that fade kills it and restarts the pop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ComboTag : MonoBehaviour
{
    private CanvasGroup CG;
    private Text Info;
    public int count = 0;
    private Tween tween;
    private void Awake()
    {
        Info = GetComponent<Text>();
        CG = GetComponent<CanvasGroup>();
        transform.SetParent(UICanvas.instance.transform, false);
    }

    private void Update()
    {
        // Re-sorting every frame keeps the tag drawn above sibling UI spawned after it.
        transform.SetAsLastSibling();
    }

    public void Add()
    {
        if (tween != null)
            tween.Kill();
        count += 1;
        // The first hit shows no text; from the second hit on, the count is appended, e.g. count 3
        // gives "连击x3".
        if (count < 2)
        {
            Info.text = null;
        }
        else
        {
            Info.text = "连击x" + count;
        }
        tween = transform.DOScale(Vector3.one * 1.7f, 0.1f).OnComplete(()=> {
            tween = transform.DOScale(Vector3.one, 0.2f).OnComplete(()=> {
                Remove();
            });
        });
    }

    public void Remove()
    {
        // Remove first fades to full opacity over 0.2 s and then fades to zero over 0.9 s.
        tween = CG.DOFade(1, 0.2f).OnComplete(()=> {
            tween = CG.DOFade(0, 0.9f).OnComplete(()=> {
                Destroy(gameObject);
            });
        });
    }

    public static void Create(Grid g)
    {
        ComboEffect.Create(g.transform.position, g.blockType);
        if (g.comboTag != null)
        {
            g.comboTag.Add();
        }
        else
        {
            ComboTag ct = PrefabManager.New("ComboTag").GetComponent<ComboTag>();
            g.comboTag = ct;
            // This is set after Awake has reparented the tag, so the 200-unit offset is relative
            // to the UI canvas.
            ct.transform.localPosition = Vector3.up * 200;
            ct.Add();
        }
    }
}
