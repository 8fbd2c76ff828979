using UnityEngine;
using UnityEngine.UI;

public class ShareInfoForm : Form
{
    string url;
    public Text shareUrl;
    public Text total;
    public Text today;

    public static void Create()
    {
        PrefabManager.New("Form/ShareInfoForm");
    }

    void Start()
    {
        url = DataManager.GetShareUrl();
        Refresh();
    }


    public void Copy()
    {
        LORVOTEC.CopyText(url);

        TagText.Create().Set("已复制");
    }

    void Refresh()
    {
        shareUrl.text = url;
        DataManager.RequestShareGoldInfo(da =>
        {
            Player.LocalPlayer.gold = da.dataPlayer.gold;
            total.text = da.sharetotalgold;
            today.text = da.sharegold;
        });
    }

    public void Share()
    {
        // The completion callback only logs a success event.
        LORVOTEC.instance.Share3(" 六角拼拼 ",SpriteManager.instance.Icon.texture , url, () =>
        {
            Umeng.Analytics.Event("FXDJB_FXCG");
            TalkingDataGA.OnEvent("FXDJB_FXCG", null);
        });
    }
}
