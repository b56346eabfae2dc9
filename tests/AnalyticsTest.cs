/*
 * Checks the analytics lines the game prints: a session start with the app and account on launch,
 * a session end and restart as focus goes off and on, a mission begun on entering a room, and a
 * session end on quit.
 */
using UnityEngine;
using Xunit;

public class AnalyticsTest : GameTest
{
    [Fact]
    public void SessionsFollowFocusAndQuitAndRoomsBeginMissions()
    {
        Start();
        string printed = Printed();
        Assert.Contains("[analytics] session start stand-in-app example", printed);
        Assert.Contains("[analytics] account User_" + SystemInfo.deviceUniqueIdentifier, printed);
        Do("focus off");
        Assert.Equal("[analytics] session end", Printed().Trim());
        Do("focus on");
        Assert.Equal("[analytics] session start stand-in-app example", Printed().Trim());
        StartRoom(3);
        Assert.Contains("[analytics] mission begun Room3", Printed());
        Do("quit");
        Assert.Equal("[analytics] session end", Printed().Trim());
    }
}
