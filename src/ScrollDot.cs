/*
 * Rebuilds a row of page-indicator dots from PREFAB and marks one as current by swapping its
 * sprite from sprite1 to sprite2.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class ScrollDot : MonoBehaviour
{
    public void Refresh(int n, int i)
    {
        // Children are destroyed last to first with DestroyImmediate, so childCount falls at once
        // and the new dots take indexes 0 to n-1.
        for (int j = base.transform.childCount; j > 0; j--)
        {
            UnityEngine.Object.DestroyImmediate(base.transform.GetChild(j - 1).gameObject);
        }
        for (int j = 0; j < n; j++)
        {
            UnityEngine.Object.Instantiate(this.PREFAB).transform.SetParent(base.transform, false);
        }
        this.SetIndex(i);
    }

    public void SetIndex(int i)
    {
        this.Index = i;
        // After Refresh the old selected Image is destroyed and Unity compares it equal to null,
        // so it is skipped. i must be a valid child index.
        if (this.selected != null)
        {
            this.selected.sprite = this.sprite1;
        }
        this.selected = base.transform.GetChild(i).GetComponent<Image>();
        this.selected.sprite = this.sprite2;
    }

    public GameObject PREFAB;

    public Sprite sprite1;

    public Sprite sprite2;

    private Image selected;

    public int Index;
}
