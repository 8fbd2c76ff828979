/*
 * A form that builds itself from the "Form/TipGridForm" prefab through PrefabManager.
 */
using UnityEngine;
using DG.Tweening;

public class TipGridForm : Form
{
    public static GameObject PREFAB;

    public static void Create()
    {
        PrefabManager.New("Form/TipGridForm");
    }
}
