/*
 * Colors its Text with the colors entry of the given skin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinItemTextColor : SkinItem
{
    private void Awake()
    {
        // The base call keeps the item registered with SkinManager.
        base.Awake();
        this.text = base.GetComponent<Text>();
    }

    public override void Refresh(SkinManager.SkinType skinType)
    {
        this.text.color = this.colors[(int)skinType];
    }

    public Color[] colors;

    private Text text;
}
