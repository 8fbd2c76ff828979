/*
 * Shows an end-of-game overlay that fades in over 1.2 seconds and, 0.6 seconds after the fade
 * finishes, creates the try-again form. Closing fades it back out before the base close runs, and
 * Awake keeps the latest instance in a static field.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OverInfoForm : Form
{
    public static GameObject PREFAB;

    public OverInfoForm() : base()
    {

    }

    public static OverInfoForm instance = null;
    public CanvasGroup cg;
    void Awake()
    {
        base.Awake();
        instance = this;
    }

    private void Start()
    {
        cg.alpha = 0;
        cg.DOFade(1, 1.2f).ChangeStartValue(Color.clear).OnComplete(delegate () {
            EffectTimer.Do(delay());
        });
    }
    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.6f);
        TryAgainForm.Create();
    }

    public override void Close()
    {
        cg.DOFade(0, 1.2f).ChangeStartValue(Color.white).OnComplete(delegate () {
            base.Close();
        });
        // This refresh loop runs right away, without waiting for the fade-out to complete.
        foreach(Plan plan in Plan.Plans)
        {
            plan.Reflash();
        }
    }

    public static void Create()
    {
        PrefabManager.New("Form/OverInfoForm");
    }
}
