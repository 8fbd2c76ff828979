/*
 * Turns a horizontal ScrollRect into a paged skin carousel with dots and a crossfading background.
 * Each frame Update eases the normalized scroll position toward targetHorizontal, offset by the
 * pointer while dragging. Drag end and Left/Right move the target by whole pages. Pages sit at
 * multiples of space, and the nearest one is Index, which drives the ScrollDot and the BG1/BG2
 * background pair.
 */
using System;

using DG.Tweening;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowSkinScroll : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IEventSystemHandler
{
    private void Awake()
    {
        this.SR = base.GetComponent<ScrollRect>();
    }

    private void Start()
    {
        // BGS needs one sprite per content child, since backgrounds are indexed by page.
        this.SD.Refresh(this.SR.content.childCount, 0);
        this.BG2.sprite = this.BGS[0];
    }

    private void Update()
    {
        if (this.isDrag)
        {
            float dragDistance = Input.mousePosition.x - this.startDragPosition.x;
            // Pointer movement is scaled by 0.001 and subtracted, so dragging right 100 pixels
            // aims 0.1 lower. The 0.2 lerp factor closes a fifth of the gap each frame, and the
            // clamp allows 0.15 of overscroll past either end.
            this.HorizontalValue = Mathf.Clamp(Mathf.Lerp(this.HorizontalValue, this.targetHorizontal - dragDistance * 0.001f, 0.2f), -0.15f, 1.15f);
        }
        else
        {
            this.HorizontalValue = Mathf.Clamp(Mathf.Lerp(this.HorizontalValue, this.targetHorizontal, 0.2f), -0.15f, 1.15f);
        }
        // Once the position is more than a tenth of a page from the nearest page, BG2 shows the
        // neighbouring background with rising alpha. With 3 pages (space 0.5) at 0.7, the nearest
        // page is 0.5 (Index 1) and passed is 0.2. BG2's alpha is then (0.2-0.05)/0.45 ≈ 0.33 and
        // BG1's is 0.67.
        if (this.HorizontalValue > this.lastHorizontal)
        {
            float passed = this.HorizontalValue - this.lastHorizontal;
            if (passed > this.space * 0.1f && this.Index < this.SR.content.childCount - 1)
            {
                this.BG1.sprite = this.BGS[this.Index];
                this.BG2.sprite = this.BGS[this.Index + 1];
                this.BG2.color = new Color(1f, 1f, 1f, (passed - this.space * 0.1f) / (this.space * 0.9f));
                this.BG1.color = new Color(1f, 1f, 1f, 1f - this.BG2.color.a);
            }
        }
        else if (this.HorizontalValue < this.lastHorizontal)
        {
            float passed = this.lastHorizontal - this.HorizontalValue;
            if (passed > this.space * 0.1f && this.Index > 0)
            {
                this.BG1.sprite = this.BGS[this.Index];
                this.BG2.sprite = this.BGS[this.Index - 1];
                this.BG2.color = new Color(1f, 1f, 1f, (passed - this.space * 0.1f) / (this.space * 0.9f));
                this.BG1.color = new Color(1f, 1f, 1f, 1f - this.BG2.color.a);
            }
        }
        int index = this.Index;
        if (index != this.SD.Index)
        {
            this.SD.SetIndex(index);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        this.isDrag = true;
        this.startDragPosition = Input.mousePosition;
        this.startDragHorizontal = this.HorizontalValue;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        this.isDrag = false;
        // A release between 5% and 50% of a page past the target advances one page, and the same
        // window backwards steps back one. Anything else snaps to the nearest page. With space 0.5
        // and target 0, releasing at 0.1 moves to 0.5, and releasing at 0.3 also lands on 0.5 by
        // snapping.
        if (this.HorizontalValue > this.targetHorizontal + this.space * 0.05f && this.HorizontalValue < this.targetHorizontal + this.space * 0.5f)
        {
            this.targetHorizontal += this.space;
        }
        else if (this.HorizontalValue < this.targetHorizontal - this.space * 0.05f && this.HorizontalValue > this.targetHorizontal - this.space * 0.5f)
        {
            this.targetHorizontal -= this.space;
        }
        else
        {
            this.targetHorizontal = (int)((this.HorizontalValue + this.space * 0.5f) / this.space) * this.space;
        }
        this.targetHorizontal = Mathf.Clamp(this.targetHorizontal, 0f, 1f);
    }

    public float space
    {
        get
        {
            // Needs at least two content children; with n children the pages are 1/(n-1) apart,
            // for example 0.5 for 3.
            return 1f / (this.SR.content.childCount - 1);
        }
    }

    public float HorizontalValue
    {
        get
        {
            return this.SR.horizontalNormalizedPosition;
        }
        set
        {
            this.SR.horizontalNormalizedPosition = value;
        }
    }

    public int Index
    {
        get
        {
            return Mathf.Clamp((int)((this.HorizontalValue + this.space * 0.5f) / this.space), 0, this.SR.content.childCount - 1);
        }
    }

    public int targetIndex
    {
        get
        {
            return Mathf.Clamp((int)((this.targetHorizontal + this.space * 0.5f) / this.space), 0, this.SR.content.childCount - 1);
        }
    }

    public float lastHorizontal
    {
        get
        {
            return (int)((this.HorizontalValue + this.space * 0.5f) / this.space) * this.space;
        }
    }

    public void Left()
    {
        this.targetHorizontal = Mathf.Clamp(this.targetHorizontal - this.space, 0f, 1f);
    }

    public void Right()
    {
        this.targetHorizontal = Mathf.Clamp(this.targetHorizontal + this.space, 0f, 1f);
    }

    private ScrollRect SR;

    private Vector2 startDragPosition;

    private float startDragHorizontal;

    private float targetHorizontal;

    private bool isDrag;

    public ScrollDot SD;

    public Image BG1;

    public Image BG2;

    public Sprite[] BGS;
}
