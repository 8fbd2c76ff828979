/*
 * A one-button tip dialog created from a prefab; OK runs a stored callback and then closes.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class TipForm : Form
{
    private void Awake()
    {
        base.Awake();
        TipForm.instance = this;
    }

    /// <summary>
    /// Moves itself to the end of its siblings every frame so it draws above them.
    /// </summary>
    private void Update()
    {
        base.transform.SetAsLastSibling();
    }

    public void OK()
    {
        if (TipForm.CallBack != null)
        {
            TipForm.CallBack();
        }
        this.Close();
    }

    public void Set(string s, Action cb)
    {
        this.Info.text = s;
        TipForm.CallBack = cb;
    }

    /// <summary>
    /// Relies on the prefab's Awake having set instance during PrefabManager.New.
    /// </summary>
    public static TipForm Create()
    {
        PrefabManager.New("Form/TipForm");
        return TipForm.instance;
    }

    public Text Info;

    private static Action CallBack;

    private static TipForm instance = null;
}
