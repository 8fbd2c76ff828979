using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerInfoForm : Form
{
    public Image headImage;
    public Text Name;
    public Text MaxScore;
    public Text WinCount;

    public static void Create()
    {
        PrefabManager.New("Form/PlayerInfoForm");
    }

    void Start()
    {
        Refresh();
    }
    IEnumerator waitHead()
    {
        while (Player.LocalPlayer.waitHeadRefresh)
        {
            yield return 1;
        }
        headImage.overrideSprite = Player.LocalPlayer.headImage;
    }
    public void Refresh()
    {


        Name.text = Player.LocalPlayer.nickname;
        MaxScore.text = Player.LocalPlayer.score.ToString();
        WinCount.text = Player.LocalPlayer.wincount.ToString();
        StartCoroutine(waitHead());
    }

    public void LoginWX()
    {
        LoginManager.LoginWX(GetLoginData);
    }
    public void LoginQQ()
    {
        LoginManager.LoginQQ(GetLoginData);
    }

    /// <summary>
    /// Copies the login data into the local player, then redraws this form and the start screen if
    /// one exists.
    /// </summary>
    void GetLoginData(DataArgs da)
    {
        DataManager.Data2Player(da, Player.LocalPlayer);
        Player.LocalPlayer.headimg = da.headimg;
        Refresh();
        if (StartUI.instance != null)
        {
            StartUI.instance.Refresh();
        }
    }

}
