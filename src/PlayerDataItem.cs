/*
 * Fills one leaderboard row from a Player. Set stores the player and rank type and requests a head
 * image whose size suffix depends on the login type. It then calls Reflash, which writes the name,
 * sex icon, score and rank and starts a coroutine. That coroutine waits each frame until the
 * player's waitHeadRefresh flag clears before showing headImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerDataItem : MonoBehaviour {

    public Text Rank;

    public Image HeadImage;
    public Image Sex;
    public Text Name;
    public Text Score;

    public Player showingPlayer;

    public GeneralLeaderList.RankType dataType;

    /// <summary>
    /// Polls once per frame. If waitHeadRefresh never clears, the head image is never assigned and
    /// the coroutine runs until the object is disabled or destroyed.
    /// </summary>
    IEnumerator waitHead(){
        while (showingPlayer.waitHeadRefresh)
        {
            yield return 1;
        }
        HeadImage.overrideSprite = showingPlayer.headImage;
    }

    public void Reflash()
    {
        Name.text = showingPlayer.nickname;
        Sex.sprite = showingPlayer.SexImage;
        Sex.SetNativeSize();

        switch (dataType)
        {
            case GeneralLeaderList.RankType.Mode1:
                Score.text = showingPlayer.score.ToString();
                // A rank from 1 to 9999 is shown as a number and 10000 or more as "9999+", so
                // 12345 shows "9999+". Zero or a negative rank shows the fixed text instead.
                if (showingPlayer.scorerank > 0){
                    if (showingPlayer.scorerank < 10000){
                        Rank.text = showingPlayer.scorerank.ToString();
                    }else{
                        Rank.text = "9999+";
                    }
                }else{
                    Rank.text = "未登录";
                }
                break;
            case GeneralLeaderList.RankType.Mode2:
                // Applies the same thresholds to the win count and its rank. A RankType other than
                // these two leaves Score and Rank unchanged.
                Score.text = showingPlayer.wincount.ToString();
                if(showingPlayer.wincountrank > 0)
                {
                    if (showingPlayer.wincountrank < 10000)
                    {
                        Rank.text = showingPlayer.wincountrank.ToString();
                    }else{
                        Rank.text = "9999+";
                    }
                }else{
                    Rank.text = "未登录";
                }

                break;
        }
        // Each Reflash call starts another waiting coroutine; all of them assign the same sprite
        // when the flag clears.
        StartCoroutine(waitHead());
    }

    public void Set(Player p, GeneralLeaderList.RankType type)
    {
        showingPlayer = p;
        dataType = type;

        // WX players request "/64" and QQ players "/40"; any other login type requests nothing,
        // and waitHead only shows whatever headImage already holds.
        switch (p.logintype)
        {
            case Player.LoginType.WX:
                p.GetHeadImage("/64");
                break;
            case Player.LoginType.QQ:
                p.GetHeadImage("/40");
                break;
        }
        Reflash();
    }
}
