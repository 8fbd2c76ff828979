/*
 * Keeps its object active only while the given skin matches skinType.
 */
using UnityEngine;

public class SkinItemActive : SkinItem
{
    public override void Refresh(SkinManager.SkinType skintype)
    {
        base.gameObject.SetActive(this.skinType == skintype);
    }

    public SkinManager.SkinType skinType;
}
