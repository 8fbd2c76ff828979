/*
 * Drives the skin shop: a three-page scroll whose current index decides which skin's name, price
 * and button label are shown and what Buy does. Update redraws gold, labels and arrow buttons
 * every frame from SSS.Index, SkinManager.skinType and the hadGet ownership bits, so the view
 * follows any purchase or selection without an explicit refresh. Buy selects an owned skin or
 * tries to purchase it, logging analytics on success and showing a not-enough-gold hint on
 * failure.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseSkinForm : Form {
    public ShowSkinScroll SSS;
    public Text Name;
    public Text BuyText;
    public Text Cost;
    public Text Gold;

    public GameObject leftButton;
    public GameObject rightButton;

    public static void Create() {
        PrefabManager.New("Form/ChooseSkinForm");
    }

    /// <summary>
    /// Advances the scroll once per ordinal of the current skin, so with the scroll starting on
    /// page 0 the form opens on the skin in use; for example, skin ordinal 2 gives two Right calls.
    /// </summary>
    void Start () {
        for (int i = 0; i < (int)SkinManager.skinType; i++) {
            Right();
        }
        
	}

    void Update() {

        Gold.text = Player.LocalPlayer.gold.ToString();

        // Ownership is a bitmask with bit 1 << index per skin: page 1 tests 2 and page 2 tests 4,
        // while page 0 counts as always owned, so its price is never shown. Indices outside 0 to 2
        // leave the labels as they were.
        switch (SSS.Index) {
            case 0:
                Name.text = SkinManager.SkinType.经典.ToString();
                if (SkinManager.skinType != SkinManager.SkinType.经典) {
                    BuyText.text = "使用";
                } else {
                    BuyText.text = "已用";
                }
                Cost.transform.parent.gameObject.SetActive(false);
                break;
            case 1:
                Name.text = SkinManager.SkinType.美食.ToString();
                if ((SkinManager.hadGet & 2) >0) {
                    //已经获得
                    Cost.transform.parent.gameObject.SetActive(false);
                    if (SkinManager.skinType != SkinManager.SkinType.美食) {
                        BuyText.text = "使用";
                    } else {
                        BuyText.text = "已用";
                    }
                } else {
                    Cost.transform.parent.gameObject.SetActive(true);
                    Cost.text = SkinManager.SkinPrice[1] + "";
                    BuyText.text = "购买";
                }
                break;
            case 2:
                Name.text = SkinManager.SkinType.白雪公主.ToString();
                if ((SkinManager.hadGet & 4) > 0) {
                    //已经获得
                    Cost.transform.parent.gameObject.SetActive(false);
                    if (SkinManager.skinType != SkinManager.SkinType.白雪公主) {
                        BuyText.text = "使用";
                    } else {
                        BuyText.text = "已用";
                    }
                } else {
                    Cost.transform.parent.gameObject.SetActive(true);
                    Cost.text = SkinManager.SkinPrice[2] + "";
                    BuyText.text = "购买";
                }
                break;
        }

        // Hides the arrow that would move past either end of the three pages.
        if(SSS.Index==0) {
            leftButton.SetActive(false);
            rightButton.SetActive(true);
        }else if(SSS.Index==2) {
            leftButton.SetActive(true);
            rightButton.SetActive(false);
        }else {
            leftButton.SetActive(true);
            rightButton.SetActive(true);
        }
    }

    public void Left() {
        SSS.Left();
    }

    public void Right() {
        SSS.Right();
    }

    /// <summary>
    /// Mirrors Update's branches, so the action matches the label shown; only page 0 skips
    /// SelectSkin when that skin is already in use.
    /// </summary>
    public void Buy() {
        switch (SSS.Index) {
            case 0:
                if (SkinManager.skinType != SkinManager.SkinType.经典) {
                    SkinManager.SelectSkin(SkinManager.SkinType.经典,(success)=> {
                    });
                }
                break;
            case 1:
                if ((SkinManager.hadGet & 2) > 0) {
                    //已购买
                    SkinManager.SelectSkin(SkinManager.SkinType.美食, (success) => {
                    });
                } else {
                    //没购买
                    SkinManager.BuySkin(SkinManager.SkinType.美食, (success) => {
                        // BuySkin decides success; the same event key goes to both Umeng and
                        // TalkingData.
                        if (success) {
                            Umeng.Analytics.Event("PFGM_MS");
                            TalkingDataGA.OnEvent("PFGM_MS");
                        } else {
                            TagText.Create().Set("唉，金币不够了，\r\n听说分享游戏或点击广告\r\n有金币奖励哦~");
                        }
                    });
                }
                break;
            case 2:
                if ((SkinManager.hadGet & 4) > 0) {
                    //已购买
                    SkinManager.SelectSkin(SkinManager.SkinType.白雪公主, (success) => {
                    });
                } else {
                    //没购买
                    SkinManager.BuySkin(SkinManager.SkinType.白雪公主, (success) => {
                        if (success) {
                            Umeng.Analytics.Event("PFGM_BXGZ");
                            TalkingDataGA.OnEvent("PFGM_BXGZ");
                        } else {
                            TagText.Create().Set("唉，金币不够了，\r\n听说分享游戏或点击广告\r\n有金币奖励哦~");
                        }
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Opens the share form and records the share-button event with both analytics services.
    /// </summary>
    public void Share() {
        ShareInfoForm.Create();
        Umeng.Analytics.Event("PFGM_FXAN");
        TalkingDataGA.OnEvent("PFGM_FXAN");
    }
}
