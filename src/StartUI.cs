using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StartUI : Form
{
    public static StartUI instance = null;

    public Text Name;
    public Image headImage;

    public static void Create()
    {
        PrefabManager.New("Form/StartUI");
    }

    void Awake()
    {
        base.Awake();
        instance = this;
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

    /// <summary>
    /// Shows the local player's nickname and head image; the logins and the profile form call it
    /// after they change them.
    /// </summary>
    public void Refresh()
    {
        Name.text = Player.LocalPlayer.nickname;
        StartCoroutine(waitHead());
    }

    public void Mode1()
    {
        Close();
        GameControl.StartMode1();
    }

    public void Mode2()
    {
        Close();
        GameControl.StartMode2(2);
    }

    public override void Close()
    {
        base.Close();
    }
}
