using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class OverScoreForm : Form
{
    public Image BG;

    public Image shareSprite;
    public GameObject buttons;
    public GameObject white;

    public GameObject CloseButton;
    public GameObject shareButton1;
    public GameObject shareButton2;
    public Text shareGold;


    /// <summary>
    /// Seconds left before the close buttons respond; FixedUpdate counts this down.
    /// </summary>
    float showTime = 2;
    bool needClose = true;

    public bool isShared = false;

    void Start()
    {
        shareGold.text = "+" + Player.LocalPlayer.ShareGlod;
       
        // Counted before the outcome is decided, so ties count too.
        Global.CompeteCount++;
        
        if (Global.Score < Global.AIScore)
        {
            GameControl.isWin = false;
            Global.SaveWarRecord(2);
            Global.SaveWarScore(Global.Score);
            // A loss resets the winning streak; only the win branch raises WinCount and SerialWin.
            Global.SerialWin = 0;
            CutScreen();
            
            DataManager.RequestRefreshScore(null, null, Global.Score.ToString(), da =>
            {
                if (da.status == "0")
                {
                    Player.LocalPlayer.timescore = da.dataPlayer.timescore;
                }
            });

            // Random.Range with int bounds returns 0 to 99, so this shows an interstitial about 40
            // percent of the time; the win branch uses 50.
            if (UnityEngine.Random.Range(0, 100) < 40)
            {
                LORVOTEC.PlayInterstitial(true, null);
            }

        }
        else if (Global.Score > Global.AIScore)
        {
            GameControl.isWin = true;
            Global.WinCount++;
            Global.SerialWin++;
            Global.SaveWarRecord(1);
            Global.SaveWarScore(Global.Score);
            
            CutScreen();
            DataManager.RequestRefreshWinCount(da =>
            {
                // Unlike the score callback, this one copies wincount without checking the status.
                Player.LocalPlayer.wincount = da.dataPlayer.wincount;
            });
            DataManager.RequestRefreshScore(null, null, Global.Score.ToString(), da =>
            {
                if (da.status == "0")
                {
                    Player.LocalPlayer.timescore = da.dataPlayer.timescore;
                }
            });

            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                LORVOTEC.PlayInterstitial(true, null);
            }
        }
        else
        {
            // Tie branch: no close or share button is shown, because waitClear closes the form
            // itself once overtime is set up.
            shareButton1.SetActive(false);
            CloseButton.SetActive(false);
            needClose = false;

            BG.color = Color.clear;

            TagText.Create().Set("比赛加时！");

            // Ten seconds of extra play time for the overtime round.
            GameControl.residualTime = 10;

            StartCoroutine(waitClear());

        }

    }


    void CutScreen()
    {
        white.SetActive(true);
        buttons.SetActive(false);
        shareSprite.gameObject.SetActive(false);
        // The white overlay fades out over 0.2 s. Only then is the screenshot rendered into a 640
        // by 1138 sprite and the buttons shown, so the capture happens after the flash.
        white.GetComponent<CanvasGroup>().DOFade(0, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            white.SetActive(false);
            shareSprite.gameObject.SetActive(true);
            shareSprite.transform.localScale = new Vector3(1, 1, 1);
            shareSprite.sprite = Sprite.Create(ShareTextureControl.CreateTexture(false), new Rect(0, 0, 640, 1138), Vector2.zero);
            buttons.SetActive(true);
        });

    }

 



  
    IEnumerator toClear1()
    {
        // Clears half of the filled cells, counted once at the start. With 20 filled cells, this
        // makes 10 random picks 0.05 s apart.
        int i = Grid.Full.Count / 2;
        while (i > 0)
        {
            GameControl.PlaySoundBomb();
            var g = Grid.Full[UnityEngine.Random.Range(0, Grid.Full.Count)];
            Effect.Create2(g.blockType, g.transform.position);
            g.SetSprite(Block.BlockType.none);
            yield return new WaitForSeconds(0.05f);
            i--;
        }
    }

    IEnumerator toClear2()
    {
        int i = AIGrid.Full.Count / 2;
        while (i > 0)
        {
            var g = AIGrid.Full[UnityEngine.Random.Range(0, AIGrid.Full.Count)];
            Effect.Create2(g.blockType, g.transform.position, AICanvas.instance);
            g.SetSprite(Block.BlockType.none);
            yield return new WaitForSeconds(0.05f);
            i--;
        }
    }

    IEnumerator waitClear()
    {
        yield return new WaitForSeconds(1.5f);

        // Both boards clear at the same time. The coroutine for the board with more filled cells
        // is the one awaited, so the wait covers the longer run.
        if (Grid.Full.Count < AIGrid.Full.Count)
        {
            StartCoroutine(toClear1());
            yield return StartCoroutine(toClear2());
        }
        else
        {
            StartCoroutine(toClear2());
            yield return StartCoroutine(toClear1());
        }

        yield return new WaitForSeconds(0.5f);

        foreach (var p in Plan.Plans)
        {
            // Plans on both sides check again whether they can be placed, now that cells have been
            // freed.
            p.CheckEnable();
        }
        foreach (var p in AIPlan.Plans)
        {
            p.CheckEnable();
        }
        // isOver is cleared and the AI restarted before the form closes, so play resumes in
        // overtime.
        GameControl.isOver = false;
        AI.instance.Run();



        // base.Close skips this class's override and its interstitial call. CheckMode2Over runs
        // after the form has closed.
        base.Close();
        GameControl.CheckMode2Over();
    }

    void FixedUpdate()
    {
        showTime -= Time.fixedDeltaTime;
    }


    public void CloseAndCreate()
    {
        if (showTime > 0)
        {
            return;
        }

        Close();
        FaildInfoForm.CloseAll();
        StartUI.Create();


        AIView.instance.Close();
        Umeng.Analytics.EventEnd("Mode2");
    }
    public void CloseAndAgain()
    {
        if (showTime > 0)
        {
            return;
        }

        Close();
        FaildInfoForm.CloseAll();
        
        AIView.instance.Close();
        GameControl.StartMode2(2);
        Umeng.Analytics.EventEnd("Mode2");
        Umeng.Analytics.Event("XSDZ_ZWYC");
        TalkingDataGA.OnEvent("XSDZ_ZWYC", null);
    }


    public override void Close()
    {
        base.Close();

        LORVOTEC.PlayInterstitial(false, null);
    }

    public static void Create()
    {
        PrefabManager.New("Form/OverScoreForm");
    }

    public void Share()
    {
        LORVOTEC.instance.Share(refreshShare);
        Umeng.Analytics.Event("XSDZ_FXAN");
        TalkingDataGA.OnEvent("XSDZ_FXAN", null);
    }

    public void refreshShare()
    {
        if (isShared == false)
        {
            shareButton1.SetActive(false);
            shareButton2.SetActive(true);
            // GoldSub with a negative amount credits ShareGlod gold. The share count is refreshed
            // only when that call succeeds.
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

        // Set after the first call, so later share callbacks grant nothing.
        isShared = true;
    }
}
