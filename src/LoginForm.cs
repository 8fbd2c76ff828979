/*
 * Creates the login form from a prefab. One login path copies the returned data onto the local
 * player and redraws the start screen; the other opens the player info form and shows the head
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginForm : Form
{
    public Image image;


    public static void Create()
    {
        PrefabManager.New("Form/LoginForm");
    }

    public void LoginQQ()
    {
        LoginManager.LoginLocal(GetLoginData);
    }
    public void LoginWX()
    {        
        PlayerInfoForm.Create();
        image.sprite = Player.LocalPlayer.headImage;
    }

    void GetLoginData(DataArgs da)
    {
        DataManager.Data2Player(da, Player.LocalPlayer);
        Player.LocalPlayer.headimg = da.headimg;
        // The start screen is only refreshed when an instance is set.
        if (StartUI.instance != null)
        {
            StartUI.instance.Refresh();
        }
    }
}
