/*
 * Base for UI parts that restyle on skin change: each registers in SkinManager.SkinItems while
 * alive and overrides Refresh.
 */
using UnityEngine;

public class SkinItem : MonoBehaviour
{
    protected void Awake()
    {
        SkinManager.SkinItems.Add(this);
    }

    protected void OnDestroy()
    {
        SkinManager.SkinItems.Remove(this);
    }

    public virtual void Refresh(SkinManager.SkinType skinType)
    {
    }

    public bool isAI;
}
