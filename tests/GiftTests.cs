// ConcernWXForm (open WeChat) and GiftForm (receive, then a hand points at the bin).
using HexPlayer;
using UnityEngine;
using Xunit;

public class GiftTests : GameTest
{
    [Fact]
    public void ConcernWXOpensWeChat()
    {
        Do("wait 2");
        Do("click ConcernWXForm.Create");
        Do("click ConcernWXForm.Sure");
        // openWX must be the very last activity call, made by the Sure click.
        Assert.Equal("openWX()", Activity.Calls[Activity.Calls.Count - 1]);
        Assert.Contains("TalkingDataGA.OnEvent GZWX_GZAN", AnalyticsLog.Events);
    }

    [Fact]
    public void GiftReceivesThenPointsAtTheBin()
    {
        Do("wait 2");
        Do("click StartUI.Mode1");
        Do("click GiftForm.Create");
        // The click output and the screen are joined so the message is found either way.
        Assert.Contains("message: 领取成功！垃圾桶可以把不想要的方块扔掉哦~", Do("click GiftForm.Receive") + Do("screen"));
        Do("click GiftForm.Close");
        HandTip hand = Object.FindObjectOfType<HandTip>();
        // The hand sits at the bin's position offset by (40, -50, 0).
        Assert.Equal(RubbishBin.instance.transform.position + new Vector3(40, -50, 0), hand.transform.position);
        Do("wait 1");
        Assert.DoesNotContain("form GiftForm", Do("screen"));
        Do("wait 1.5");
        // This relies on a destroyed HandTip comparing equal to null, as in Unity, once 2.5
        // seconds have passed in all.
        Assert.True(hand == null);
    }
}
