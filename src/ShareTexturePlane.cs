/*
 * Fills a share picture's panel from the finished game. Refresh shows or hides the QR code, lays
 * out the labels for a classic or a battle result according to planeType, and picks a random
 * slogan.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class ShareTexturePlane : MonoBehaviour
{
    public void Refresh(bool qr)
    {
        if (qr)
        {
            this.qrCode.SetActive(true);
        }
        else
        {
            this.qrCode.SetActive(false);
        }
        switch (this.planeType)
        {
            case ShareTexturePlane.PlaneType.经典:
                this.grids.transform.localPosition = Vector3.up * 140f;
                this.label1.text = "得分";
                this.label2.text = "消灭星星";
                this.label3.text = Global.Score.ToString();
                this.label4.text = Global.PopStarOneShot.ToString();
                // The new-record marker shows only when the stored local score is above
                // recordScore; equal scores hide it.
                if (Player.LocalPlayer.score > Player.LocalPlayer.recordScore)
                {
                    this.label5.gameObject.SetActive(true);
                }
                else
                {
                    this.label5.gameObject.SetActive(false);
                }
                break;
            case ShareTexturePlane.PlaneType.对战:
                this.grids.transform.localPosition = Vector3.up * 60f;
                // The win and loss title sprites have different sizes, so sizeDelta is set
                // together with the sprite.
                if (GameControl.isWin)
                {
                    this.titlePic.sprite = SpriteManager.instance.Win;
                    this.titlePic.GetComponent<RectTransform>().sizeDelta = new Vector2(190.4f, 167.45f);
                }
                else
                {
                    this.titlePic.sprite = SpriteManager.instance.Loss;
                    this.titlePic.GetComponent<RectTransform>().sizeDelta = new Vector2(183.6f, 82.45f);
                }
                // In battle mode the labels pair the local nickname and Global.Score against the
                // AI's name text and Global.AIScore.
                this.label1.text = Player.LocalPlayer.nickname;
                this.label2.text = AIView.instance.name.text;
                this.label3.text = Global.Score.ToString();
                this.label4.text = Global.AIScore.ToString();
                break;
        }
        // The integer Random.Range excludes its upper bound, giving 0, 1 or 2. 0 takes the default
        // branch, so each of the three slogans is equally likely.
        switch (UnityEngine.Random.Range(0, 3))
        {
            default:
                this.Slogan.text = "根本停不下来！";
                break;
            case 1:
                this.Slogan.text = "这游戏有剧毒！";
                break;
            case 2:
                this.Slogan.text = "玩到地老天荒！";
                break;
        }
    }

    public GameObject qrCode;

    public GameObject grids;

    public Image titlePic;

    public Text Slogan;

    public Text label1;

    public Text label2;

    public Text label3;

    public Text label4;

    public Text label5;

    public ShareTexturePlane.PlaneType planeType;

    public enum PlaneType
    {
        经典,
        对战
    }
}
