// Stand-ins for the analytics SDKs: Umeng.Analytics (Umeng game analytics) and TalkingData
// (TalkingDataGA, TDGAMission, TDGAAccount). Nothing is sent: each call is logged with Debug.Log and
// kept, as one line, in AnalyticsLog.Events (emptied on EngineLoop.Reset, as a new process would be).
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsLog
{
    public static readonly List<string> Events = new List<string>();

    static AnalyticsLog()
    {
        EngineLoop.Resetting += () => Events.Clear();
    }

    public static void Add(string line)
    {
        Events.Add(line);
        Debug.Log(line);
    }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            AnalyticsLog.Add("Umeng.Analytics.StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        }

        public static void Event(string eventId)
        {
            AnalyticsLog.Add("Umeng.Analytics.Event " + eventId);
        }

        public static void EventBegin(string eventId)
        {
            AnalyticsLog.Add("Umeng.Analytics.EventBegin " + eventId);
        }

        public static void EventEnd(string eventId)
        {
            AnalyticsLog.Add("Umeng.Analytics.EventEnd " + eventId);
        }
    }
}

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        AnalyticsLog.Add("TalkingDataGA.OnStart " + appId + " " + channelId);
    }

    public static void OnEnd()
    {
        AnalyticsLog.Add("TalkingDataGA.OnEnd");
    }

    // The code passes no parameters (null) with its events.
    public static void OnEvent(string actionId, Dictionary<string, object> parameters = null)
    {
        AnalyticsLog.Add("TalkingDataGA.OnEvent " + actionId);
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        AnalyticsLog.Add("TDGAMission.OnBegin " + missionId);
    }

    public static void OnCompleted(string missionId)
    {
        AnalyticsLog.Add("TDGAMission.OnCompleted " + missionId);
    }
}

public static class TDGAAccount
{
    public static void SetAccount(string accountId)
    {
        AnalyticsLog.Add("TDGAAccount.SetAccount " + accountId);
    }
}
