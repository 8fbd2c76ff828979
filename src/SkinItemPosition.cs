/*
 * Moves its transform to the pos entry of the given skin.
 */
using UnityEngine;

public class SkinItemPosition : SkinItem
{
    public override void Refresh(SkinManager.SkinType skinType)
    {
        base.transform.localPosition = this.pos[(int)skinType];
    }

    public Vector2[] pos;
}
