/*
 * Checks saved progress on a fresh profile: Room1 starts unlocked, and unlocking Room2 leaves
 * Room3 locked. Stored score and rating keep the higher value, and the last entered level starts
 * at 1 and takes a new value.
 */
using Xunit;

public class UserDataTest : GameTest
{
    [Fact]
    public void StoredProgressKeepsTheBestAndUnlocksRoomByRoom()
    {
        Assert.False(csUserData.LevelLocked("Room1"));
        Assert.True(csUserData.LevelLocked("Room2"));
        csUserData.UnlockLevel("Room2");
        Assert.False(csUserData.LevelLocked("Room2"));
        Assert.True(csUserData.LevelLocked("Room3"));

        csUserData.SetThisLevelScore("Room1", 900);
        csUserData.SetThisLevelScore("Room1", 400);
        csUserData.SetThisLevelRating("Room1", 2);
        csUserData.SetThisLevelRating("Room1", 1);
        Assert.Equal(900, csUserData.GetThisLevelScore("Room1"));
        Assert.Equal(2, csUserData.GetThisLevelRating("Room1"));

        Assert.Equal(1, csUserData.GetLastIntoLevel());
        csUserData.SetLastIntoLevel(4);
        Assert.Equal(4, csUserData.GetLastIntoLevel());
    }
}
