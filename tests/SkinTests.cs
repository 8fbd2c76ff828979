// Skins: the carousel of ChooseSkinForm, buying (route 11) and selecting (route 12) against the server
// stand-in, and the sprites the boards, pieces and effects take from the skin in use.
using HexPlayer;
using HexServer;
using UnityEngine.UI;
using Xunit;

public class SkinTests : GameTest
{
    HexServer.Account Account
    {
        get { return Game.Server.Accounts[global::Player.LocalAccountID]; }
    }

    /// <summary>
    /// The override sprite name of cell [3,6] carries the skin path, for example "Skin/经典/grid".
    /// </summary>
    static string CellSprite()
    {
        return Grid.Grids[3, 6].GetComponent<Image>().overrideSprite.name;
    }

    public SkinTests()
    {
        Do("wait 1");
    }

    /// <summary>
    /// Waits a second, then returns the screen from the ChooseSkinForm line on. If that line is
    /// missing, IndexOf gives -1 and Substring throws.
    /// </summary>
    string Shown()
    {
        Do("wait 1");
        string s = Do("screen");
        return s.Substring(s.IndexOf("form ChooseSkinForm:"));
    }

    [Fact]
    public void BuyingAndSelectingChangeTheSkinOfTheBoard()
    {
        Do("click ChooseSkinForm.Create");
        // The first skin is in use and gold is 100.
        Assert.StartsWith("form ChooseSkinForm: [经典] [已用] [100]", Shown());
        Do("click ChooseSkinForm.Right");
        Assert.StartsWith("form ChooseSkinForm: [美食] [购买] [600] [100]", Shown());

        // With 100 gold the 600 skin cannot be bought, so a message shows and SkinList stays 1.
        Do("click ChooseSkinForm.Buy");
        Assert.Contains("message: 唉，金币不够了", Shown());
        Assert.Equal(1, Account.SkinList);

        Account.Gold = 1000;
        Do("click ChooseSkinForm.Buy");
        // The purchase takes 600 of the 1000 gold, leaving 400, and selects the new skin. SkinList
        // goes from 1 to 3 and SelectSkin becomes 2.
        Assert.StartsWith("form ChooseSkinForm: [美食] [已用] [400]", Shown());
        Assert.Equal(3, Account.SkinList);
        Assert.Equal(2, Account.SelectSkin);
        Assert.Equal("Skin/美食/grid", CellSprite());
        // The pieces of the plan switch to the new skin along with the board.
        Assert.StartsWith("Skin/美食/", Plan.Plans[0].blocks[0].GetComponent<Image>().overrideSprite.name);

        // Buy on an owned skin only selects it: no gold is taken.
        Do("click ChooseSkinForm.Left");
        // An owned skin that is not in use offers "[使用]" in place of a price.
        Assert.StartsWith("form ChooseSkinForm: [经典] [使用]", Shown());
        Do("click ChooseSkinForm.Buy");
        Assert.StartsWith("form ChooseSkinForm: [经典] [已用] [400]", Shown());
        Assert.Equal(1, Account.SelectSkin);
        Assert.Equal("Skin/经典/grid", CellSprite());
        Do("click ChooseSkinForm.Right");
        Assert.StartsWith("form ChooseSkinForm: [美食] [使用]", Shown());
        Do("click ChooseSkinForm.Buy");
        Assert.StartsWith("form ChooseSkinForm: [美食] [已用] [400]", Shown());
        // Gold is still 400 after the two selections.
        Assert.Equal(400, Account.Gold);

        // Opened again, the carousel stands on the skin in use.
        Do("click ChooseSkinForm.Close");
        Do("click ChooseSkinForm.Create");
        Assert.StartsWith("form ChooseSkinForm: [美食] [已用]", Shown());

        // Offline, a selection still takes effect here, without a message.
        Do("net off");
        Do("click ChooseSkinForm.Left");
        Do("wait 0.5");
        Do("click ChooseSkinForm.Buy");
        string shown = Shown();
        Assert.StartsWith("form ChooseSkinForm: [经典] [已用]", shown);
        Assert.DoesNotContain("message:", shown);
        Assert.Equal("Skin/经典/grid", CellSprite());
        // The board shows the first skin again, but the server still has SelectSkin 2.
        Assert.Equal(2, Account.SelectSkin);
    }

    [Fact]
    public void DraggingBrowsesTheSkinsAndTheBackgroundFollows()
    {
        Do("click ChooseSkinForm.Create");
        Do("wait 1");
        ChooseSkinForm form = (ChooseSkinForm)Game.Newest(typeof(ChooseSkinForm));
        // On the first skin there is no left button.
        Assert.False(form.leftButton.activeSelf);
        // A swipe of -200 moves one skin on. The background becomes SkinBG1, and of the three dots
        // only the middle one is "DotOn".
        Do("swipe ShowSkinScroll -200");
        Assert.StartsWith("form ChooseSkinForm: [美食]", Shown());
        Assert.Equal("SkinBG1", form.SSS.BG1.sprite.name);
        Assert.Equal(3, form.SSS.SD.transform.childCount);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i == 1 ? "DotOn" : form.SSS.SD.sprite1.name, form.SSS.SD.transform.GetChild(i).GetComponent<Image>().sprite.name);
        }
        // A swipe of -400 reaches the third and last skin, which hides the right button. A further
        // -200 stays there, and +200 goes back to the second skin.
        Do("swipe ShowSkinScroll -400");
        Assert.StartsWith("form ChooseSkinForm: [白雪公主] [购买] [800]", Shown());
        Assert.False(form.rightButton.activeSelf);
        Do("swipe ShowSkinScroll -200");
        Assert.StartsWith("form ChooseSkinForm: [白雪公主]", Shown());
        Do("swipe ShowSkinScroll 200");
        Assert.StartsWith("form ChooseSkinForm: [美食]", Shown());
        Assert.Equal("SkinBG1", form.SSS.BG1.sprite.name);
    }

    [Fact]
    public void InMode2BothBoardsAndTheEffectsUseTheirOwnSkins()
    {
        // Gold 1000 lets the second skin be bought before mode 2 starts.
        Account.Gold = 1000;
        Do("click ChooseSkinForm.Create");
        Do("click ChooseSkinForm.Right");
        Do("wait 1");
        Do("click ChooseSkinForm.Buy");
        Do("wait 1");
        Do("click ChooseSkinForm.Close");
        Do("click StartUI.Mode2");
        // Restarting the round puts an effect on each old tile, in the player's skin.
        Assert.StartsWith("Skin/美食/", Effect.instance.image.overrideSprite.name);
        // The eight-second wait lets the opponent appear on screen.
        Do("wait 8");
        Assert.Contains("opponent ", Do("screen"));
        Assert.Equal("Skin/美食/grid", CellSprite());
        // The opponent's skin is taken from AIControl.skinType. Its pieces and every non-null AI
        // cell use that skin, while the player's board keeps its own.
        string ai = "Skin/" + AIControl.skinType + "/";
        Assert.StartsWith(ai, AIPlan.Plans[0].blocks[0].GetComponent<Image>().overrideSprite.name);
        foreach (AIGrid g in AIGrid.Grids)
        {
            // AIGrid.Grids can hold null entries, and these are skipped.
            if (g != null)
            {
                Assert.StartsWith(ai, g.GetComponent<Image>().overrideSprite.name);
            }
        }
    }
}
