// Mode 2, the 120 s match against the computer, played from the start screen through the Player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HexPlayer;
using UnityEngine;
using Xunit;

public class Mode2Tests : GameTest
{
    /// <summary>Frames until the condition holds (at most the given game seconds).</summary>
    bool Until(Func<bool> done, float seconds = 20)
    {
        for (float t = 0; t < seconds && !done(); t += Game.Frame)
        {
            Game.Run(Game.Frame);
        }
        return done();
    }

    static T Open<T>() where T : Component
    {
        return (T)Game.Newest(typeof(T));
    }

    /// <summary>From the start screen to the opponent shown, past matching and Ready/Go.</summary>
    void StartMatch()
    {
        Do("click StartUI.Mode2");
        Assert.True(Until(() => AIView.instance.isShow));
    }

    /// <summary>Drags the player's piece onto the first cells where it fits.</summary>
    void Place()
    {
        int[,] n = Plan.Plans[0].node;
        Grid g = Grid.Empty.FirstOrDefault(e => Enumerable.Range(1, n.GetLength(0) - 1).All(i =>
            !Grid.OutIndex(e.X + n[i, 0], e.Y + n[i, 1]) && Grid.Grids[e.X + n[i, 0], e.Y + n[i, 1]] != null && Grid.Grids[e.X + n[i, 0], e.Y + n[i, 1]].empty));
        Assert.Contains("placed", Do("drag 0 " + g.X + " " + g.Y));
    }

    static Tuple<int[,], string> Piece(int[,] node, Block[] blocks)
    {
        return Tuple.Create(node, blocks[0].blockType + " " + blocks[1].blockType);
    }

    [Fact]
    public void MatchRunsToItsResultAndAgain()
    {
        Do("click StartUI.Mode2");
        Assert.Contains("匹配中", Do("screen"));
        Assert.True(Until(() => Open<ReadyGoForm>() != null && Open<ReadyGoForm>().Info.text == "Ready"));
        Assert.True(Until(() => Open<ReadyGoForm>() != null && Open<ReadyGoForm>().Info.text == "Go!"));
        Assert.True(Until(() => AIView.instance.isShow));
        Assert.InRange(GameControl.residualTime, 119, 120);
        Assert.NotEmpty(AIView.instance.name.text);
        Assert.NotEmpty(AIView.instance.city.text);
        Assert.NotEmpty(AIView.instance.distance.text);

        // Both sides get the same pieces (shape and tiers) in the same order.
        List<Tuple<int[,], string>> mine = new List<Tuple<int[,], string>>(), its = new List<Tuple<int[,], string>>();
        HashSet<string> banners = new HashSet<string>();
        while (Open<OverScoreForm>() == null)
        {
            if (mine.LastOrDefault()?.Item1 != Plan.Plans[0].node)
            {
                mine.Add(Piece(Plan.Plans[0].node, Plan.Plans[0].blocks));
            }
            if (its.LastOrDefault()?.Item1 != AIPlan.Plans[0].node)
            {
                its.Add(Piece(AIPlan.Plans[0].node, AIPlan.Plans[0].blocks));
            }
            foreach (CountDown c in UnityEngine.Object.FindObjectsOfType(typeof(CountDown)))
            {
                banners.Add(c.transform.parent.name + " " + c.Info.text);
            }
            if (EngineLoop.FrameCount % 60 == 0 && mine.Count < 6)
            {
                Place();
            }
            if (GameControl.residualTime < 1)
            {
                Global.Score = Global.AIScore + 500;
            }
            Game.Run(Game.Frame);
        }
        Assert.Equal(6, mine.Count);
        Assert.True(its.Count > 6);
        Assert.True(its.Take(6).SequenceEqual(mine));
        Assert.True(Grid.Full.Count > 0 && AIGrid.Full.Count > 0);
        Assert.Equal("0:00", AIView.instance.timeView.text);
        Assert.Equal(new[] { "AICanvas 剩余时间：10s", "AICanvas 剩余时间：30s", "UICanvas 剩余时间：10s", "UICanvas 剩余时间：30s" }, banners.OrderBy(b => b));
        Assert.False(Plan.HasMerge || AIPlan.HasMerge);

        // A win: counted, recorded in the war files and on the server.
        int score = Global.Score;
        Do("wait 1");
        Assert.True(GameControl.isWin);
        Assert.Equal(1, Global.WinCount);
        Assert.Equal(1, Global.SerialWin);
        Assert.Equal(new[] { "win" }, File.ReadAllLines(Path.Combine(Data, "WarRecordData.txt")));
        Assert.Equal(new[] { score.ToString() }, File.ReadAllLines(Path.Combine(Data, "WarScoreData.txt")));
        HexServer.Account a = Game.Server.Accounts[global::Player.LocalPlayer.accountid];
        Assert.Equal(1, a.WinCount);
        Assert.Equal(score, a.TimeScore);

        // Another match; its aim comes from the saved score.
        Do("wait 2");
        Do("click OverScoreForm.CloseAndAgain");
        Assert.NotNull(Open<ReadyGoForm>());
        Assert.True(Until(() => !AIView.instance.isShow) && Until(() => AIView.instance.isShow));
        Assert.Equal(0, Global.AIScore);
        Assert.Empty(Grid.Full);
        GameControl.residualTime = 60;
        Assert.Equal((score + 50) * Mathf.Pow(0.5f, 1.1f) / 2, AIAnimation.instance.AidScore, 0);
    }

    /// <summary>A side that can place nothing more (board filled, as Plan/AIPlan.CheckOver find it) ends the
    /// match at once when it is behind: the player lost, or the computer beaten; ahead, the player plays on.</summary>
    [Theory]
    [InlineData(true, 0, 50, true)]
    [InlineData(true, 50, 0, false)]
    [InlineData(false, 50, 0, true)]
    public void StuckSideBehindEndsTheMatchEarly(bool player, int score, int aiScore, bool ends)
    {
        StartMatch();
        if (player)
        {
            Grid.Empty.ToList().ForEach(g => g.SetSprite(Block.BlockType.one));
            Plan.CheckOver();
        }
        else
        {
            AIGrid.Empty.ToList().ForEach(g => g.SetSprite(Block.BlockType.one));
            AIPlan.CheckOver();
        }
        Global.Score = score;
        Global.AIScore = aiScore;
        Assert.Equal(player ? "UICanvas" : "AICanvas", FaildInfoForm.formList.Single().transform.parent.name);
        Do("wait 1.5");
        Assert.Equal(ends, Open<OverScoreForm>() != null);
        if (ends)
        {
            Assert.True(GameControl.residualTime > 110);
            Assert.Equal(new[] { player ? "lose" : "win" }, Global.LoadWarRecord());
            Do("wait 2");
            Do("click OverScoreForm.CloseAndCreate");
            Do("wait 1");
            Assert.NotNull(Open<StartUI>());
            Assert.Empty(FaildInfoForm.formList);
            Assert.False(AIView.instance.isShow);
        }
    }

    [Fact]
    public void DrawGoesToOvertimeThatClearsHalfOfEachBoard()
    {
        // The computer stops scoring, so time up finds both sides level.
        StartMatch();
        AI.instance.Pause();
        Do("wait 1");
        Grid.Empty.Take(10).ToList().ForEach(g => g.SetSprite(Block.BlockType.one));
        AIGrid.Empty.Take(10).ToList().ForEach(g => g.SetSprite(Block.BlockType.two));
        int full = Grid.Full.Count, aiFull = AIGrid.Full.Count;
        Global.Score = Global.AIScore = 40;
        Assert.True(Until(() => Open<OverScoreForm>() != null, 125));
        Do("wait 0.1");
        Assert.Contains("比赛加时！", Do("screen"));
        Assert.Equal(10, GameControl.residualTime);
        Assert.True(Until(() => !GameControl.isOver, 3));
        Assert.Equal(full - full / 2, Grid.Full.Count);
        Assert.Equal(aiFull - aiFull / 2, AIGrid.Full.Count);
        Assert.True(Until(() => Open<OverScoreForm>() == null, 1) && Until(() => Open<OverScoreForm>() != null, 11));
        Do("wait 0.1");
        Assert.Equal(2, Global.CompeteCount);
    }

    [Fact]
    public void TheOpponentShownRightAfterItWasClosedStaysShown()
    {
        StartMatch();
        AIView.instance.Close();
        AIView.instance.Show();
        Do("wait 1");
        Assert.True(AIView.instance.isShow && AIView.instance.gameObject.activeSelf && AIView.instance.aiCanvas.activeSelf);
    }

    /// <summary>Layers of a blast stay on the canvas it was made for while the other board makes an effect.</summary>
    [Fact]
    public void ABlastStaysOnItsCanvas()
    {
        StartMatch();
        AI.instance.Pause();
        Effect.Create3(Grid.Grids[3, 6].transform.position, Vector3.one * 1.5f, UICanvas.instance);
        Effect.Create2(Block.BlockType.one, AIGrid.Grids[3, 6].transform.position, AICanvas.instance);
        Do("wait 0.15");
        Assert.Single(AICanvas.instance.GetComponentsInChildren<Effect>());
        Assert.Equal(3, UICanvas.instance.GetComponentsInChildren<Effect>().Length);
    }

    /// <summary>A piece the computer chose to place turned is turned before it is dropped, whichever way
    /// its hand takes there (straight, by hover points, or by a detour to think).</summary>
    [Fact]
    public void TheComputerTurnsAPieceItChoseToPlaceTurned()
    {
        StartMatch();
        // Ahead of its aim and with a filled board, the computer takes the roundabout ways.
        Global.AIScore = 10000;
        AIGrid.Empty.Where(g => g.X == 0 || g.X == 6).ToList().ForEach(g => g.SetSprite((Block.BlockType)(1 + g.Y % 3)));
        Vector3 target = (AIGrid.Grids[3, 4].transform.position + AIGrid.Grids[3, 6].transform.position) / 2;
        for (int i = 0; i < 8; i++)
        {
            Assert.True(Until(() => !AI.instance.onDrag));
            PlanInfo piece = new PlanInfo { node = Plan.GetPlanType(0) };
            piece.blockTypes[0] = Block.BlockType.one;
            piece.blockTypes[1] = Block.BlockType.two;
            GameControl.playerPlans.Enqueue(piece);
            AIPlan plan = AIPlan.Plans[0];
            plan.Reflash();
            AI.instance.Refresh(plan);
            bool turned = plan.blocks[0] == plan.norblocks[1], atDrop = turned;
            AIAnimation.instance.putPointShift(new List<Vector3> { target }, plan, AI.instance.zeroPosition, true);
            while (AI.instance.onDrag)
            {
                atDrop = plan.blocks[0] == plan.norblocks[1];
                Game.Run(Game.Frame);
            }
            Assert.NotEqual(turned, atDrop);
        }
    }

    /// <summary>A think with no spot for the piece (the board filled, as a catch-up can leave it) does
    /// nothing, and the computer plays on once a spot opens.</summary>
    [Fact]
    public void TheComputerPlaysOnAfterAThinkWithNoSpotForItsPiece()
    {
        StartMatch();
        Assert.True(Until(() => !AI.instance.onDrag));
        AIGrid.Empty.ToList().ForEach(g => g.SetSprite((Block.BlockType)(1 + g.Y % 3)));
        AI.instance.Refresh(AIPlan.Plans[0]);
        AI.instance.Run();
        Do("wait 2");
        AIGrid.Full.ToList().ForEach(g => g.SetSprite(Block.BlockType.none));
        AI.instance.Refresh(AIPlan.Plans[0]);
        Assert.True(Until(() => AI.instance.onDrag, 3));
    }

    /// <summary>Tier per cell of the computer's board.</summary>
    static string AIBoard()
    {
        return string.Concat(AIGrid.Grids.Cast<AIGrid>().Where(g => g != null).Select(g => (int)g.blockType));
    }

    /// <summary>The app away for 2.5 s, in the match or in the Ready/Go countdown.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TimeAwayIsTakenAndTheComputerCatchesUp(bool inCountdown)
    {
        Do("click StartUI.Mode2");
        Assert.True(Until(() => Open<ReadyGoForm>() != null && Open<ReadyGoForm>().hasMatch));
        if (!inCountdown)
        {
            Assert.True(Until(() => AIView.instance.isShow));
            Do("wait 2");
        }
        float time = inCountdown ? 120 : GameControl.residualTime;
        int ai = Global.AIScore;
        string board = AIBoard();
        Do("pause");
        Do("wait 2.5");
        Do("resume");
        Assert.True(Until(() => AIView.instance.isShow && BackgroundRun.isRefresh, 3));
        Assert.InRange(time - GameControl.residualTime, 2.5f, 4f);
        Assert.True(Global.AIScore >= ai + 3);
        Assert.NotEqual(board, AIBoard());
    }

    /// <summary>Offline the computer stops; back online it catches up and plays on, also when the app was
    /// away meanwhile, and the match still ends when time is up.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LostConnectionPausesTheComputerThatCatchesUpOnReconnect(bool away)
    {
        StartMatch();
        Do("wait 2");
        Do("net off");
        Do("wait 1.2");
        Assert.Contains("form Form: [正在重新连接", Do("screen"));
        int ai = Global.AIScore;
        string board = AIBoard();
        if (away)
        {
            Do("pause");
        }
        Do("wait 1.5");
        if (away)
        {
            Do("resume");
        }
        Assert.Equal(ai, Global.AIScore);
        Assert.Equal(board, AIBoard());
        Do("net on");
        Do("wait 2");
        string s = Do("screen");
        Assert.Contains("message: 重新连接成功！", s);
        Assert.DoesNotContain("正在重新连接", s);
        Assert.True(Global.AIScore >= ai + 6);
        board = AIBoard();
        Do("wait 5");
        Assert.NotEqual(board, AIBoard());
        GameControl.residualTime = 1;
        Do("wait 2");
        Assert.NotNull(Open<OverScoreForm>());
    }

    /// <summary>Offline while matching, or in the last moment of Ready/Go (the check of that second).</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LostConnectionStopsMatching(bool atGo)
    {
        Do("click StartUI.Mode2");
        if (atGo)
        {
            Assert.True(Until(() => ReadyGoForm.instance != null && ReadyGoForm.instance.hasMatch && ReadyGoForm.instance.readyTime < 0.5f));
            Do("net off");
            BackgroundRun.CheckInternetAndShowNote();
        }
        else
        {
            Do("net off");
        }
        Do("wait 2");
        string s = Do("screen");
        Assert.Contains("message: 您的网络异常，已退出匹配", s);
        Assert.Contains("form StartUI", s);
        Assert.DoesNotContain("ReadyGoForm", s);
        Assert.DoesNotContain("opponent", s);
    }
}
