/*
 * Sets its RectTransform size to the scales entry of the given skin.
 */
using UnityEngine;

public class SkinItemScale : SkinItem
{
    private void Awake()
    {
        // The base call keeps the item registered.
        base.Awake();
        this.RT = base.GetComponent<RectTransform>();
    }

    public override void Refresh(SkinManager.SkinType skinType)
    {
        this.RT.sizeDelta = this.scales[(int)skinType];
    }

    private RectTransform RT;

    public Vector2[] scales;
}
