/*
 * Shows two server leaderboards, a score ranking and a win-count ranking, and switches between
 * them with two tab buttons. Start sends both ranking requests at once and waits until both
 * callbacks have returned. Only then does it open mode 1, so the lists are filled before the first
 * Refresh. Each Select method swaps the tab sprites, shows the matching list container, fills the
 * local player's row and refreshes that list from its cached data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardForm : Form
{
    public PlayerDataItem localPlayerInfo1;
    public PlayerDataItem localPlayerInfo2;
    public GeneralLeaderList Rank1;
    public GeneralLeaderList Rank2;

    public List<Player> dataList1;
    public List<Player> dataList2;

    //模式选择UI图片
    public Image button1;
    public Image button2;
    //模式1图片
    public Sprite sprite10;
    public Sprite sprite11;
    //模式2图片
    public Sprite sprite20;
    public Sprite sprite21;


    /// <summary>
    /// Starts as None, so the first SelectMode1 call after loading always passes its guard.
    /// </summary>
    GeneralLeaderList.RankType modeType = GeneralLeaderList.RankType.None;


    public static void Create()
    {
        PrefabManager.New("Form/LeaderboardForm");
    }

    IEnumerator Start()
    {
        bool scoreRankDone = false;
        bool winRankDone = false;

        DataManager.RequestScoreRank(da =>
        {
            if (da.status == "0")
            {
                Player.LocalPlayer.scorerank = da.dataPlayer.scorerank;
                dataList1 = da.Ranks;
            }
            // This is set even when the status is not "0", so a failed request still ends the wait
            // below. The list then keeps whatever value it already had.
            scoreRankDone = true;
        });

        DataManager.RequestWinRank(da =>
        {
            if (da.status == "0")
            {
                Player.LocalPlayer.wincountrank = da.dataPlayer.wincountrank;
                dataList2 = da.Ranks;
            }
            winRankDone = true;
        });

        // yield return 1 waits a single frame between checks.
        while (!scoreRankDone || !winRankDone)
        {
            yield return 1;
        }

        SelectMode1();

        yield return null;
    }

    //模式选择
    public void SelectMode1() 
    {
        // Selecting the mode already shown does nothing. The sprite ending in 1 marks the active
        // tab: choosing mode 1 gives button1 sprite11 and button2 sprite20.
        if (modeType != GeneralLeaderList.RankType.Mode1)
        {
            button1.sprite = sprite11;
            button2.sprite = sprite20;
            Rank1.transform.parent.gameObject.SetActive(true);
            Rank2.transform.parent.gameObject.SetActive(false);

            localPlayerInfo1.Set(Player.LocalPlayer, GeneralLeaderList.RankType.Mode1);
            modeType = GeneralLeaderList.RankType.Mode1;
            Rank1.Refresh(dataList1);
        }
    }
    public void SelectMode2() 
    {
        if (modeType != GeneralLeaderList.RankType.Mode2)
        {
            button1.sprite = sprite10;
            button2.sprite = sprite21;
            Rank1.transform.parent.gameObject.SetActive(false);
            Rank2.transform.parent.gameObject.SetActive(true);

            localPlayerInfo2.Set(Player.LocalPlayer, GeneralLeaderList.RankType.Mode2);
            modeType = GeneralLeaderList.RankType.Mode2;
            Rank2.Refresh(dataList2);
        }
    }
}
