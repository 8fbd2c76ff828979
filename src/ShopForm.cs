using UnityEngine;
using UnityEngine.UI;

public class ShopForm : Form
{
    public Text ShareReward;

    public static void Create()
    {
        PrefabManager.New("Form/ShopForm");
    }

    public void Buy1()
    {
        // The amount and the two labels go to the payment call; everything after it runs only in
        // the payment's completion callback.
        LORVOTEC.Pay(0.01f, "600金币", "600金币", () =>
        {
            // Index "0" is the 600 package: a pricecount of "1" gives 1200, and any other value
            // gives 600.
            DataManager.RequestPriceCount( "0", da => 
            {
                if(da.pricecount == "1")
                {
                    Player.LocalPlayer.GoldSub(-1200, success =>
                    {
                        TagText.Create().Set("您获得了1200金币！");
                    });
                }
                else
                {
                    Player.LocalPlayer.GoldSub(-600, success =>
                    {
                        TagText.Create().Set("您获得了600金币！");
                    });
                }
                
            });
        });
    }
    public void Buy2()
    {
        
        LORVOTEC.Pay(0.01f, "1200金币", "1200金币", () =>
        {
            // Index "1" is the 1200 package: 2400 when pricecount is "1", otherwise 1200.
            DataManager.RequestPriceCount("1", da =>{
                if (da.pricecount == "1")
                {
                    Player.LocalPlayer.GoldSub(-2400, success =>
                    {
                        TagText.Create().Set("您获得了2400金币！");
                    });
                }
                else
                {
                    Player.LocalPlayer.GoldSub(-1200, success =>
                    {
                        TagText.Create().Set("您获得了1200金币！");
                    });
                }
            });
        });
    }
    public void Buy3()
    {
        
        LORVOTEC.Pay(0.01f, "1800金币", "1800金币", () =>
        {
            // Index "2": 3600 when pricecount is "1", otherwise 1800.
            DataManager.RequestPriceCount("2", da => {
                if (da.pricecount == "1")
                {
                    Player.LocalPlayer.GoldSub(-3600, success =>
                    {
                        TagText.Create().Set("您获得了3600金币！");
                    });
                }
                else
                {
                    Player.LocalPlayer.GoldSub(-1800, success =>
                    {
                        TagText.Create().Set("您获得了1800金币！");
                    });
                }
            });
        });
    }
    public void Buy4()
    {
        LORVOTEC.Pay(0.01f, "3000金币", "3000金币", () =>
        {
            // Index "3": 6000 when pricecount is "1", otherwise 3000.
            DataManager.RequestPriceCount("3", da => {
                if (da.pricecount == "1")
                {
                    Player.LocalPlayer.GoldSub(-6000, success =>
                    {
                        TagText.Create().Set("您获得了6000金币！");
                    });
                }
                else
                {
                    Player.LocalPlayer.GoldSub(-3000, success =>
                    {
                        TagText.Create().Set("您获得了3000金币！");
                    });
                }
            });
        });
    }

}
