using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using DG.Tweening;

public class TryAgainForm : Form
{

    public static TryAgainForm instance = null;
    public GameObject GoesOnButton;
    public GameObject TryAgainButton;
    public GameObject ReturnButton;

    public GameObject shareButton1;
    public GameObject shareButton2;
    public Text shareGold;

    public Image shareSprite;
    public GameObject white;
    public GameObject buttons;

    public bool isShared = false;

    void Awake()
    {
        base.Awake();
        instance = this;
    }

    void Start()
    {
        Grid.SaveAll();
        // Raised locally first so the best score shows at once. A reply with status "0" then
        // overwrites score and popstar with the server's values.
        if (Player.LocalPlayer.score < Global.Score)
        {
            Player.LocalPlayer.score = Global.Score;
        }
        DataManager.RequestRefreshScore(Global.Score.ToString(), Player.LocalPlayer.popstar.ToString(), null, da =>
        {
            if (da.status == "0")
            {
                Player.LocalPlayer.score = da.dataPlayer.score;
                Player.LocalPlayer.popstar = da.dataPlayer.popstar;
            }
        });

        shareGold.text = "+" + Player.LocalPlayer.ShareGlod;

        buttons.SetActive(false);
        shareSprite.gameObject.SetActive(false);
        white.GetComponent<CanvasGroup>().DOFade(0, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            white.SetActive(false);
            shareSprite.gameObject.SetActive(true);
            shareSprite.transform.localScale = new Vector3(1, 1, 1);
            shareSprite.sprite = Sprite.Create(ShareTextureControl.CreateTexture(false), new Rect(0, 0, 640, 1138), Vector2.zero);
            buttons.SetActive(true);
        });
        

        // Post-increment: the first game over sees 0 and keeps the continue button. Every later
        // one hides it and moves the other two buttons to y -240 and -320.
        if (Global.ReliveCount++ > 0)
        {
            GoesOnButton.SetActive(false);
            TryAgainButton.transform.localPosition = Vector3.down * 240;
            ReturnButton.transform.localPosition = Vector3.down * 320;
        }


        LORVOTEC.PlayInterstitial(true, null);

    }

    


    public void TryAgain()
    {
        Close();
        OverInfoForm.instance.Close();

        Global.Reset();
        GameControl.PlaySoundBomb();

        LORVOTEC.PlayBanner(true);



        Umeng.Analytics.Event("TryAgain");
        TalkingDataGA.OnEvent("TryAgain", null);

        Umeng.Analytics.Event("JDMS_ZWYC");
        TalkingDataGA.OnEvent("JDMS_ZWYC", null);
    }

    public static void GameGo()
    {
      
      
        // Runs through EffectTimer rather than this form, because GoesOn closes the form before
        // starting it.
        EffectTimer.Do(goeson());

        Umeng.Analytics.Event("Revive");
        TalkingDataGA.OnEvent("Revive", null);

        Umeng.Analytics.Event("JDMS_FH");
        TalkingDataGA.OnEvent("JDMS_FH", null);
    }

    public void GoesOn()
    {
        // A positive amount spends 30 gold. On failure the form stays open and a message suggests
        // ways to earn gold.
        Player.LocalPlayer.GoldSub(30, success =>
        {
            if (success == true)
            {
                Close();
                GameGo();
                
            }
            else
            {
                TagText.Create().Set("唉，金币不够了，\r\n听说分享游戏或点击广告\r\n有金币奖励哦~");
            }
        });
    }

    static IEnumerator goeson()
    {
        // A third of the filled cells, counted once at the start. With 30 filled cells, this makes
        // 10 random picks 0.05 s apart.
        int i = Grid.Full.Count / 3;

        while (i > 0)
        {
            GameControl.PlaySoundBomb();
            var g = Grid.Full[UnityEngine.Random.Range(0, Grid.Full.Count)];
            Effect.Create2(g.blockType, g.transform.position);
            g.SetSprite(Block.BlockType.none);
            yield return new WaitForSeconds(0.05f);
            i--;
        }

        

        // The game-over info form closes only after the clearing ends, so play resumes on the
        // cleared board.
        OverInfoForm.instance.Close();
        LORVOTEC.PlayBanner(true);
    }

    public void BackHome()
    {

        Close();
        Global.Reset();
        StartUI.Create();

        OverInfoForm.instance.Close();
    }

    public override void Close()
    {
        base.Close();

        LORVOTEC.PlayInterstitial(false, null);
    }

    public static void Create()
    {
        PrefabManager.New("Form/TryAgainForm");
    }

    public void Share()
    {
        LORVOTEC.instance.Share(refreshShare);
        Umeng.Analytics.Event("JDMS_FXAN");
        TalkingDataGA.OnEvent("JDMS_FXAN", null);
    }

    public void refreshShare()
    {
        if (isShared == false)
        {
            shareButton1.SetActive(false);
            shareButton2.SetActive(true);
            // A negative amount credits ShareGlod gold, and the share count is refreshed only if
            // that succeeds. ShareForm also calls this method directly.
            Player.LocalPlayer.GoldSub(-Player.LocalPlayer.ShareGlod, success =>
            {
                if (success)
                {
                    DataManager.RequestShareCount(da =>
                    {
                        Player.LocalPlayer.picsharecount = da.dataPlayer.picsharecount;
                    });
                }
            });
        }

        // Marks the reward as used, so repeat calls grant nothing.
        isShared = true;
    }
}
