// Stand-in for the TalkingData analytics service (TalkingDataGA, TDGAAccount, TDGAMission): each call
// prints the event it would send; nothing is sent anywhere.
using System;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        Console.WriteLine("[analytics] session start " + appId + " " + channelId);
    }

    public static void OnEnd()
    {
        Console.WriteLine("[analytics] session end");
    }
}

public static class TDGAAccount
{
    public static void SetAccount(string accountId)
    {
        Console.WriteLine("[analytics] account " + accountId);
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        Console.WriteLine("[analytics] mission begun " + missionId);
    }

    public static void OnCompleted(string missionId)
    {
        Console.WriteLine("[analytics] mission completed " + missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        Console.WriteLine("[analytics] mission failed " + missionId + " " + cause);
    }
}
