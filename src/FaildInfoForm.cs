/*
 * Tracks every open failure form in a static list so CloseAll can dismiss them together.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class FaildInfoForm : Form {

    public static FaildInfoForm instance = null;
    public static List<FaildInfoForm> formList = new List<FaildInfoForm>();

    public static void Create(MyCanvas mc) {
        MyCanvas.Main = mc;
        PrefabManager.New("Form/FaildInfoForm");
    }

    /// <summary>
    /// Replaces Form.Awake: the form goes under the canvas passed to Create and fades in over 1.2 s
    /// on unscaled time, without the window scale-in.
    /// </summary>
    void Awake() {
        formList.Add(this);
        transform.SetParent(MyCanvas.Main.transform, false);
        if (CG != null) {
            CG.DOFade(1, 1.2f).ChangeStartValue(0).SetUpdate(true);
        }
    }

    void OnDestroy() {
        formList.Remove(this);
    }

    public static void CloseAll() {
        foreach (var form in formList) {
            form.Close();
        }
        formList.Clear();
    }
}
