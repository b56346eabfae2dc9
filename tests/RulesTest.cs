/*
 * Checks game rules, mostly on Room2, through the GameTest helpers: rating thresholds, the hit
 * bands a swipe down spends, how power-ups replace each other, floors on score and hits,
 * invincibility, death at half a hit point, progress clamping, the speed curve off the track,
 * dropped panel requests, fade timing and the text table parser. Each test drives the game with Do
 * and reads the results from csUserData, the player and the panel.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTest : GameTest
{
    [Fact]
    public void RatingIsByThirdsOfThePerfectScoreAndAPerfectScoreOf0GivesThree()
    {
        StartRoom(2);
        csGameManager game = csGameManager.Instance;
        // With the perfect score at 3000, ratings step at each third: 999 gives 0, 1000 and 1999
        // give 1, 2000 and 2999 give 2, and 3000 gives 3.
        int[] scores = { 999, 1000, 1999, 2000, 2999, 3000 };
        int[] ratings = { 0, 1, 1, 2, 2, 3 };
        for (int i = 0; i < scores.Length; i++)
        {
            game.SetScore(scores[i]);
            Assert.Equal(ratings[i], csUserData.m_ThisLevelTempRating);
        }
        // A perfect score of 0 still yields rating 3 for a score of 0.
        game.m_PerfectScore = 0;
        game.SetScore(0);
        Assert.Equal(3, csUserData.m_ThisLevelTempRating);
    }

    /// <summary>
    /// Bands start at 5, 10, 15 and 20 hits. A swipe spends every hit, starts the band's power-up
    /// and pays for hits above its floor: 4 hits with no power-up pay 800, and 9 hits in the
    /// HitDoubler band pay 1600. With zero hits the swipe plays only the Error sound.
    /// </summary>
    [Theory]
    [InlineData(0, PropState.None, 0)]
    [InlineData(4, PropState.None, 800)]
    [InlineData(5, PropState.HitDoubler, 0)]
    [InlineData(9, PropState.HitDoubler, 1600)]
    [InlineData(10, PropState.ScoreDoubler, 0)]
    [InlineData(14, PropState.ScoreDoubler, 800)]
    [InlineData(15, PropState.FullLife, 0)]
    [InlineData(19, PropState.FullLife, 800)]
    [InlineData(20, PropState.Invincible, 0)]
    [InlineData(23, PropState.Invincible, 600)]
    public void HitsAreSpentInBandsAndHitsAboveTheFloorPayScore(int hits, PropState state, int score)
    {
        StartRoom(2);
        for (int i = 0; i < hits; i++)
        {
            csGameManager.Instance.IncreaseHitPoint();
        }
        // Printed is cleared so the sound check sees only the swipe.
        Printed();
        Do("swipe down");
        Assert.Contains(hits == 0 ? "[sound] Error" : "[sound] UseHit", Printed());
        Assert.Equal(state, Player.m_PlayerState);
        Assert.Equal(score, csUserData.m_ThisLevelTempScore);
        Assert.Equal(0, csUserData.m_ThisLevelTempHit);
    }

    [Fact]
    public void ANewPowerUpCutsTheRunningOneShort()
    {
        // Five hits start HitDoubler. 3 s later two calls under it make 4 hits, and the swipe that
        // follows pays 1600 while HitDoubler stays on.
        StartRoom(2);
        csGameManager game = csGameManager.Instance;
        for (int i = 0; i < 5; i++)
        {
            game.IncreaseHitPoint();
        }
        Do("swipe down", "wait 3");
        game.IncreaseHitPoint();
        game.IncreaseHitPoint();
        Do("swipe down");
        Assert.Equal(1600, csUserData.m_ThisLevelTempScore);
        Assert.Equal(PropState.HitDoubler, Player.m_PlayerState);
        // Five more calls under HitDoubler reach 10, so this swipe starts ScoreDoubler. It is
        // still on 8 s later, past the end of the first power-up's ten seconds, and ends by 10.2
        // s.
        for (int i = 0; i < 5; i++)
        {
            game.IncreaseHitPoint();
        }
        Do("swipe down", "wait 8");
        Assert.Equal(PropState.ScoreDoubler, Player.m_PlayerState);
        Assert.Equal("ScoreDoubler", Panel.m_SkillIconImg.sprite.name);
        Do("wait 2.2");
        Assert.Equal(PropState.None, Player.m_PlayerState);
    }

    [Fact]
    public void ScoreAndHitsFloorAtZeroAndInvincibilityBlocksEveryLoss()
    {
        StartRoom(2);
        csGameManager game = csGameManager.Instance;
        // 200 minus 50 leaves 150, and taking 200 more stops at 0 instead of going negative; hits
        // likewise stop at 0.
        game.IncreaseScore();
        game.DecreaseScore(50);
        Assert.Equal(150, csUserData.m_ThisLevelTempScore);
        game.DecreaseScore(200);
        Assert.Equal(0, csUserData.m_ThisLevelTempScore);
        game.IncreaseHitPoint();
        game.DecreaseHitPoint();
        game.DecreaseHitPoint();
        Assert.Equal(0, csUserData.m_ThisLevelTempHit);
        Assert.Equal("0\nHIT", Panel.m_HitText.text);

        // Twenty hits start Invincible. During it, gains still count (score 200, one hit), but the
        // decreases and GetHurt take nothing, even though the Hurt sound plays.
        for (int i = 0; i < 20; i++)
        {
            game.IncreaseHitPoint();
        }
        Do("swipe down", "wait 0.1");
        float hp = HP;
        game.IncreaseScore();
        game.IncreaseHitPoint();
        game.DecreaseScore(2000);
        game.DecreaseHitPoint();
        Printed();
        Player.GetHurt();
        Do("wait 0.1");
        Assert.Contains("[sound] Hurt", Printed());
        Assert.Equal(200, csUserData.m_ThisLevelTempScore);
        Assert.Equal(1, csUserData.m_ThisLevelTempHit);
        Assert.Equal(hp, HP);
    }

    [Fact]
    public void DeathComesAtHalfAHitPointAndProgressStaysWithin0To100()
    {
        StartRoom(1);
        Do("wait 1");
        Transform player = Player.transform;
        Vector3 stopped = player.position;
        // Progress is clamped: z = -50 reads 0 and z = 400 reads 100, after which the player is
        // put back.
        player.position = new Vector3(0, 0, -50);
        Do("wait 0.02");
        Assert.Equal(0, Panel.m_ProcessSlider.value);
        player.position = new Vector3(0, 0, 400);
        Do("wait 0.02");
        Assert.Equal(100, Panel.m_ProcessSlider.value);
        player.position = stopped;

        // At 0.51 HP the player is still alive after 0.1 s, while 0.5 HP kills within one step.
        HP = 0.51f;
        Do("wait 0.1");
        Assert.False(Player.m_IsDead);
        HP = 0.5f;
        Do("wait 0.02");
        Assert.True(Player.m_IsDead);
    }

    [Fact]
    public void OutsideTheTrackTheSpeedCurveGivesItsStartValue()
    {
        StartRoom(2);
        Transform player = Player.transform;
        // With OtherDistance pushed 1000 before or past the track, the step is 0.4, the same step
        // the flight test expects at z = 0.
        foreach (float offset in new[] { -1000f, 1000f })
        {
            Player.OtherDistance = offset;
            Do("wait 0.02");
            float z = player.position.z;
            Do("wait 0.02");
            Assert.Equal(0.4f, player.position.z - z, 4);
        }
    }

    [Fact]
    public void APanelRequestMidTransitionIsDropped()
    {
        StartRoom(2);
        // The second back arrives while the pause panel is still opening and is dropped, so the
        // game stays paused; a later back resumes.
        Do("back", "back", "wait 0.5");
        Assert.Equal(GameState.Pause, csGameSettings.m_CurrentGameState);
        Assert.Equal(0, Time.timeScale);
        Do("back", "wait 0.5");
        Assert.Equal(GameState.InGame, csGameSettings.m_CurrentGameState);
    }

    [Fact]
    public void AFadeOutWaitsForTheFadeInToComplete()
    {
        csGameSettings.m_LogoState = 1;
        Start("MainMenu");
        // Tapping Room1 0.2 s after the main menu starts neither loads the room nor leaves loading
        // on, while a later tap loads it.
        Do("wait 0.2", "gaze Room1", "tap", "wait 1.5");
        Assert.Equal("MainMenu", Scene);
        Assert.False(csGameSettings.m_IsLoading);
        Do("tap", "wait 1.1");
        Assert.Equal("Room1", Scene);
    }

    [Fact]
    public void TextTablesSkipLinesWithoutA0AndUnknownIdsGiveEmptyText()
    {
        // The English table is replaced for the test and restored in finally, so later tests read
        // the real file.
        string table = Path.Combine(AppContext.BaseDirectory, "Resources", "Texts", "Local_eng.txt");
        string original = File.ReadAllText(table);
        try
        {
            File.WriteAllText(table, "100001;Ready\n\nnote;skipped\n");
            // Once the language is set, "100001" maps to Ready. The blank line and "note;skipped"
            // add nothing, and unknown ids give an empty string.
            csUserData.SetUserLanguage(LanguageType.English);
            Assert.Equal("Ready", xmLocalizationManager.Instance.GetTextNameById("100001"));
            Assert.Equal(string.Empty, xmLocalizationManager.Instance.GetTextNameById("note"));
            Assert.Equal(string.Empty, xmLocalizationManager.Instance.GetTextNameById("100002"));
        }
        finally
        {
            File.WriteAllText(table, original);
        }
    }
}
