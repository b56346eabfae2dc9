/*
 * Drives Room2 through the shared GameTest helpers: Do issues input and wait commands, Printed
 * returns logged sounds and analytics, and each step is followed by checks on the player, the
 * panel and the saved data. WaitFor steps the game in 0.02-second waits until a condition holds.
 * It keeps the printed text of every step, so a test can search the output of the whole wait. The
 * tests cover flight and HP drain, locked taps on the box, score and hit counters, power-ups,
 * hazards, pausing, finishing and dying.
 */
using UnityEngine;
using Xunit;

public class RoomTest : GameTest
{
    /// <summary>
    /// Stops as soon as done() holds or after seconds / Engine.FrameTime steps, whichever comes
    /// first. The final assert fails the test if the condition never came true.
    /// </summary>
    private string WaitFor(System.Func<bool> done, float seconds = 20)
    {
        string printed = string.Empty;
        for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++)
        {
            Do("wait 0.02");
            // Collecting every step's text lets the caller find a sound that played at any point
            // during the wait.
            printed += Printed();
        }
        Assert.True(done());
        return printed;
    }

    [Fact]
    public void FlightDrainsHPShowsProgressAndPassesTheSections()
    {
        StartRoom(2);
        Transform player = Player.transform;
        Do("wait 0.02");
        float z = player.position.z;
        Do("wait 0.02");
        // The forward step grows with distance: at z = 0 it is 0.3 + 0.1 = 0.4, halfway along the
        // track it is 0.4 + 0.2 = 0.6, and at TrackLength it reaches 0.8.
        Assert.Equal(0.3f + 0.1f + 0.4f * z / Scenes.TrackLength, player.position.z - z, 3);
        float hp = HP;
        Do("wait 0.02");
        float drop = hp - HP;
        z = player.position.z;
        Do("wait 0.02");
        // The HP lost over one step, times m_SpeedConvertHP, must equal the distance flown in the
        // next step, so a faster step drains more HP.
        Assert.Equal(player.position.z - z, drop * Player.m_SpeedConvertHP, 3);
        // The HP text truncates, so 73.8 HP shows as "73%", while the circle fills to HP / 100,
        // here 0.738.
        Assert.Equal((int)HP + "%", Panel.m_HPValueText.text);
        Assert.Equal(HP / 100, Panel.m_HPCircleImg.fillAmount, 4);
        // Progress is about z / 3 with a slack of one either way: at z = 30 the slider may read 9,
        // 10 or 11.
        Assert.InRange(Panel.m_ProcessSlider.value, (int)(z / 3) - 1, (int)(z / 3) + 1);
        Assert.Equal(Panel.m_ProcessSlider.value.ToString(), Panel.m_ProcessValueText.text);

        // At 20 HP the hurt image is shown and blinks: after 0.2 s its alpha is above 0.8, and 0.2
        // s later it has fallen by more than 0.5.
        HP = 20;
        Do("wait 0.2");
        float blink = Panel.m_HPGetHurtImg.color.a;
        Assert.True(Panel.m_HPGetHurtImg.gameObject.activeSelf && blink > 0.8f);
        Do("wait 0.2");
        Assert.True(Panel.m_HPGetHurtImg.color.a < blink - 0.5f);
        // Raising HP back to 90 hides the hurt image within one step.
        HP = 90;
        Do("wait 0.02");
        Assert.False(Panel.m_HPGetHurtImg.gameObject.activeSelf);

        // Once past z = 110 the player rolls, and 0.7 s later the roll has settled between about
        // 30 and 31 degrees.
        WaitFor(() => player.position.z > 110);
        Do("wait 0.7");
        Assert.InRange(player.localEulerAngles.z, 29.99f, 31);

        // The next section is taken from the first DestroyRoom before it is active. Its Reserve
        // refill is raised to 200, so entering it leaves HP at 99 to 100 whatever was lost before.
        GameObject section2 = Object.FindObjectsOfType<DestroyRoom>()[0].NextRoom;
        section2.transform.FindChild("Reserve").GetComponent<AddReserved>().ThisAdd = 200;
        WaitFor(() => section2.activeSelf);
        Do("wait 0.04");
        // Two steps after the second section turns on, Section1 is gone from the scene.
        Assert.Null(GameObject.Find("Section1"));
        Assert.InRange(HP, 99, 100);
        Do("wait 0.3");
        Transform waves = GameObject.Find("Waves").transform;
        // Wave1 to Wave3 are all active and stacked 3 apart in height, at y = 0, 3 and 6.
        for (int i = 0; i < 3; i++)
        {
            Assert.True(waves.FindChild("Wave" + (i + 1)).gameObject.activeSelf);
            Assert.Equal(3 * i, waves.FindChild("Wave" + (i + 1)).localPosition.y);
        }
        Assert.NotNull(GameObject.Find("Debris"));
        // The debris disappears within three seconds, by which point the player is past z = 230.
        WaitFor(() => GameObject.Find("Debris") == null, 3);
        Assert.True(player.position.z > 230);
    }

    [Fact]
    public void ALockedTapShowsTheBeamAndMakesTheBoxThrowADiamond()
    {
        // The red cursor point is on while the box is in the line of sight and off when looking
        // aside, and a tap with the cursor off plays no BoxPop.
        StartRoom(2);
        SpriteRenderer cursor = csInGameUIManager.Instance.m_CursorRedPoint;
        Assert.True(cursor.enabled);
        Do("look 90 0");
        Assert.False(cursor.enabled);
        // Printed is read first so the check after the tap sees only the tap's output.
        Printed();
        Do("tap");
        Assert.DoesNotContain("BoxPop", Printed());

        // Looking back at the box and tapping pops it: the beam clone under the center anchor
        // shows with a length from 1 to 120, the box swells to a scale of 1.1 to 1.3, and a
        // diamond is thrown at velocity -10 along z.
        Do("look 0 0", "tap");
        Assert.Contains("[sound] BoxPop", Printed());
        GameObject beam = csGameManager.Instance.m_CenterAnchorT.FindChild("CubeRay(Clone)").gameObject;
        Assert.True(beam.activeSelf);
        Assert.InRange(beam.transform.localScale.z, 1, 120);
        Transform box = GameObject.Find("PumpBox").transform;
        Assert.InRange(box.localScale.x, 1.1f, 1.3f);
        // The first Rigidbody found is taken as the diamond, and the name check below fails the
        // test if it is anything else.
        Rigidbody diamond = Object.FindObjectsOfType<Rigidbody>()[0];
        Assert.EndsWith("Diamond(Clone)", diamond.name);
        Assert.False(diamond.isKinematic);
        Assert.Equal(-10, diamond.velocity.z);
        // 0.1 s later the beam is off and the box is back at scale 1; after 0.2 s more it has
        // shrunk to 0.44 to 0.5.
        Do("wait 0.1");
        Assert.False(beam.activeSelf);
        Assert.Equal(1, box.localScale.x, 3);
        Do("wait 0.2");
        Assert.InRange(box.localScale.x, 0.44f, 0.5f);

        // The box pops once: a second locked shot, once the diamond has flown past, throws no other.
        Do("wait 1");
        Assert.True(cursor.enabled);
        Printed();
        Do("tap");
        Assert.DoesNotContain("BoxPop", Printed());
    }

    [Fact]
    public void ScoreAndHitCallsUpdateThePanelAndFlyingTextRisesAndGoes()
    {
        // Each IncreaseScore from 0 adds 200, shown as "200\nPT", with the score circle at 200 /
        // 3000.
        StartRoom(2);
        csGameManager game = csGameManager.Instance;
        game.IncreaseScore();
        Assert.Equal("200\nPT", Panel.m_ScoreText.text);
        Assert.Equal(200 / 3000f, Panel.m_ScoreCircleImg.fillAmount, 4);
        // Under ScoreDoubler the next call adds 400, taking the total to 600.
        Player.m_PlayerState = PropState.ScoreDoubler;
        game.IncreaseScore();
        Assert.Equal(600, csUserData.m_ThisLevelTempScore);
        // 2000 gives rating 2, so the second dot (index 1) takes the got color and the third keeps
        // the not-got one.
        game.SetScore(2000);
        Assert.Equal(2, csUserData.m_ThisLevelTempRating);
        Assert.Equal(Panel.m_GetDotColor, Panel.m_ScoreDots[1].color);
        Assert.Equal(Panel.m_UnGetDotColor, Panel.m_ScoreDots[2].color);

        Player.m_PlayerState = PropState.None;
        // Five hits read "5\nHIT" and fill the hit circle to 0.25, that is 5 of 20. They light the
        // first dot and offer the Hit Doubler.
        for (int i = 0; i < 5; i++)
        {
            game.IncreaseHitPoint();
        }
        Assert.Equal("5\nHIT", Panel.m_HitText.text);
        Assert.Equal(0.25f, Panel.m_HitCircleImg.fillAmount);
        Assert.Equal(Panel.m_GetDotColor, Panel.m_HitDots[0].color);
        Assert.Equal("Hit Doubler ready", Panel.m_StateReadyText.text);
        // Under HitDoubler each IncreaseHitPoint adds 2 (5 to 7) while DecreaseHitPoint still
        // takes 1 (7 to 6). Two more calls reach 10, where the offer becomes Score Doubler.
        Player.m_PlayerState = PropState.HitDoubler;
        game.IncreaseHitPoint();
        Assert.Equal(7, csUserData.m_ThisLevelTempHit);
        Assert.Equal("Hit Doubler ready", Panel.m_StateReadyText.text);
        game.DecreaseHitPoint();
        Assert.Equal("6\nHIT", Panel.m_HitText.text);
        game.IncreaseHitPoint();
        game.IncreaseHitPoint();
        Assert.Equal("Score Doubler ready", Panel.m_StateReadyText.text);

        // StartFlyText detaches the text from the box. By 0.5 s it has risen to about y = 5 and
        // faded to half alpha, and by 1.1 s it is destroyed, which Unity's null comparison for
        // destroyed objects detects.
        FlyingText fly = GameObject.Find("PumpBox").transform.FindChild("FlyText").GetComponent<FlyingText>();
        fly.StartFlyText();
        Assert.Null(fly.transform.parent);
        Do("wait 0.5");
        Assert.InRange(fly.transform.position.y, 4.5f, 5.5f);
        Assert.InRange(fly.m_TMesh.color.a, 0.4f, 0.6f);
        Do("wait 0.6");
        Assert.True(fly == null);
    }

    [Fact]
    public void ASwipeDownSpendsHitsOnAPowerUpThatRunsTenSeconds()
    {
        // Seven hits fall in the 5 to 9 band, so swiping down spends all of them on HitDoubler and
        // pays 800 for the two above the floor of 5.
        StartRoom(2);
        for (int i = 0; i < 7; i++)
        {
            csGameManager.Instance.IncreaseHitPoint();
        }
        Printed();
        Do("swipe down");
        Assert.Contains("[sound] UseHit", Printed());
        Assert.Equal(PropState.HitDoubler, Player.m_PlayerState);
        Assert.Equal(800, csUserData.m_ThisLevelTempScore);
        Assert.Equal("0\nHIT", Panel.m_HitText.text);
        Assert.True(csInGameUIManager.Instance.m_SkillGreedyBuff.enabled);
        Assert.True(Panel.m_SkillG.activeSelf);
        Assert.Equal("HitDoubler", Panel.m_SkillIconImg.sprite.name);
        // The skill circle is half full at 5 s. The power-up is still running at 9.8 s, and by
        // 10.1 s it has ended and its widget is hidden.
        Do("wait 5");
        Assert.InRange(Panel.m_SkillCircleImg.fillAmount, 0.45f, 0.55f);
        Do("wait 4.8");
        Assert.Equal(PropState.HitDoubler, Player.m_PlayerState);
        Do("wait 0.3");
        Assert.Equal(PropState.None, Player.m_PlayerState);
        Assert.False(Panel.m_SkillG.activeSelf);
    }

    [Fact]
    public void AHazardHurtsOnceWithinTwoSeconds()
    {
        StartRoom(2);
        // Fifteen IncreaseScore calls give 3000, so the score the hurt takes away can be seen: the
        // hit leaves 1000.
        for (int i = 0; i < 15; i++)
        {
            csGameManager.Instance.IncreaseScore();
        }
        float before = HP;
        float roll = 0;
        // Until the hurt, each step stores the current HP and roll, so after the wait they hold
        // the last values before the hit.
        string printed = WaitFor(() =>
        {
            bool hurt = Player.m_IsHurt;
            if (!hurt)
            {
                before = HP;
                roll = Player.transform.localEulerAngles.z;
            }
            return hurt;
        });
        Assert.Contains("[sound] Hurt", printed);
        // The hit costs 40 HP, with at most 0.2 more lost in that same step.
        Assert.InRange(before - HP, 40, 40.2f);
        Assert.Equal(1000, csUserData.m_ThisLevelTempScore);
        Assert.True(csInGameUIManager.Instance.m_BadlyBuff.enabled);
        // One second after the hit the roll is back to its value from before.
        Do("wait 1");
        Assert.Equal(roll, Player.transform.localEulerAngles.z, 2);
        // At 1.9 s the player is still hurt, and another GetHurt neither costs HP nor plays a
        // sound. By 2.1 s the hurt state and its Badly buff have ended.
        Do("wait 0.9");
        Printed();
        float hp = HP;
        Player.GetHurt();
        Assert.Equal(hp, HP);
        Assert.DoesNotContain("Hurt", Printed());
        Do("wait 0.2");
        Assert.False(csInGameUIManager.Instance.m_BadlyBuff.enabled);
        Assert.False(Player.m_IsHurt);
    }

    [Fact]
    public void PauseStopsTimeAndResumesRestartsOrLeaves()
    {
        StartRoom(2);
        csPanelPause pause = Object.FindObjectsOfType<csPanelPause>()[0];
        AudioSource music = csInGameAudioManager.Instance.m_BackgroundMusic;
        // Back pauses at once, with game state Pause and time scale 0. Within 0.5 s the pause
        // panel is fully open and the music muted, while the player's z stays fixed.
        Do("back");
        Assert.Equal(GameState.Pause, csGameSettings.m_CurrentGameState);
        Assert.Equal(0, Time.timeScale);
        float z = Player.transform.position.z;
        Do("wait 0.5");
        Assert.Equal(1, pause.m_OpenState);
        Assert.Equal(1, pause.m_Background.fillAmount);
        Assert.Equal(0, music.volume);
        Assert.Equal(z, Player.transform.position.z);

        // Gazing at Continue turns the cursor point on and gazing at nothing turns it off.
        Do("gaze Continue");
        Assert.True(csInGameUIManager.Instance.m_CursorRedPoint.enabled);
        Do("gaze");
        Assert.False(csInGameUIManager.Instance.m_CursorRedPoint.enabled);

        // A second back resumes: time scale returns to 1, the HUD body shows, music is back at 0.5
        // and the player moves again.
        Do("back", "wait 0.5");
        Assert.Equal(GameState.InGame, csGameSettings.m_CurrentGameState);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Panel.m_Body.activeSelf);
        Assert.Equal(0.5f, music.volume);
        Assert.True(Player.transform.position.z > z);

        // The joystick key, then Continue and a tap, must leave the game running.
        Do("key JoystickButton1", "wait 0.5", "gaze Continue", "tap", "wait 0.5");
        Assert.Equal(GameState.InGame, csGameSettings.m_CurrentGameState);

        csGameManager.Instance.IncreaseScore();
        csGameManager.Instance.IncreaseHitPoint();
        csGameManager game = csGameManager.Instance;
        // Restart reloads Room2 with a new game manager instance and zeroes the score, hits and
        // rating that the two calls above had raised.
        Do("back", "wait 0.5", "gaze Restart", "tap", "wait 1.1");
        Assert.Equal("Room2", Scene);
        Assert.NotSame(game, csGameManager.Instance);
        Assert.Equal(0, csUserData.m_ThisLevelTempScore + csUserData.m_ThisLevelTempHit + csUserData.m_ThisLevelTempRating);

        // Menu goes to the main menu with the time scale back at 1 after the pause had set it to
        // 0.
        Do("wait 1", "back", "wait 0.5", "gaze Menu", "tap", "wait 1.1");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FinishStoresTheResultAndOpensTheSuccessPanelOnce()
    {
        StartRoom(2);
        // After 7 s, five IncreaseScore calls give 1000, a third of the 3000 perfect score, so the
        // finish stores rating 1 and unlocks Room3.
        Do("wait 7");
        for (int i = 0; i < 5; i++)
        {
            csGameManager.Instance.IncreaseScore();
        }
        string printed = WaitFor(() => csGameSettings.m_CurrentGameState == GameState.GameResult);
        Assert.Contains("[analytics] mission completed Room2", printed);
        Assert.Equal(1000, csUserData.GetThisLevelScore("Room2"));
        Assert.Equal(1, csUserData.GetThisLevelRating("Room2"));
        Assert.False(csUserData.LevelLocked("Room3"));
        Assert.False(Player.m_CanMove);

        csPanelGameSuccess success = Object.FindObjectsOfType<csPanelGameSuccess>()[0];
        // m_CanMove is off after the finish, yet z keeps growing. The success panel stays hidden
        // for at least 0.2 s and is open by 2.2 s.
        float z = Player.transform.position.z;
        Do("wait 0.2");
        Assert.True(Player.transform.position.z > z);
        Assert.False(success.m_Body.activeSelf);
        Do("wait 2");
        Assert.Equal(1, success.m_OpenState);
        Assert.Equal("Rating1", success.m_RatingImg.sprite.name);
        Assert.Equal(1, success.m_RatingImg.fillAmount);
        Do("wait 2");
        // PanelOpen is counted in everything printed since the wait ended, so a second opening
        // would show as 2.
        Assert.Equal(1, Count(Printed(), "[sound] PanelOpen"));

        // Next loads Room3, and setting its temporary score to 600 before the finish makes that
        // room's best 600.
        Do("gaze Next", "tap", "wait 1.1");
        Assert.Equal("Room3", Scene);
        Do("wait 10");
        csUserData.m_ThisLevelTempScore = 600;
        WaitFor(() => Object.FindObjectsOfType<csPanelGameSuccess>()[0].m_OpenState == 1);
        Do("back", "wait 1.1");
        Assert.Equal("MainMenu", Scene);
        // Room entries are indexed from 0, so Room2's best is at 1 and Room3's at 2. After Room3
        // is finished, index 3 has its m_UnlockObj hidden while index 4 still shows it.
        csRoomDetail[] rooms = csMainMenuManager.Instance.m_Rooms;
        Assert.Equal("Best 1000", rooms[1].m_ScoreText.text);
        Assert.Equal("Best 600", rooms[2].m_ScoreText.text);
        Assert.False(rooms[3].m_UnlockObj.activeSelf);
        Assert.True(rooms[4].m_UnlockObj.activeSelf);
    }

    [Fact]
    public void LosingAllHPEndsTheRunOnTheGameOverPanel()
    {
        StartRoom(2);
        // A tap at the start pops the box, so it is locked without looking around.
        Do("tap");
        Assert.Contains("[sound] BoxPop", Printed());
        WaitFor(() => Player.m_IsHurt);
        // Score is raised to 3000 only after the hazard hit, so the hurt's loss does not touch the
        // stored 3000 checked below.
        for (int i = 0; i < 15; i++)
        {
            csGameManager.Instance.IncreaseScore();
        }
        // Dying during a power-up swaps its buff for the Badly one, which outlasts the power-up's wait.
        for (int i = 0; i < 5; i++)
        {
            csGameManager.Instance.IncreaseHitPoint();
        }
        Do("swipe down");
        Assert.True(csInGameUIManager.Instance.m_SkillGreedyBuff.enabled);
        // From 5 HP the player dies within the wait. Death clears the greedy buff, plays GameOver,
        // logs the failure, shows 0%, stores 3000 and puts the player on layer 2, Unity's built-in
        // Ignore Raycast layer.
        HP = 5;
        string printed = WaitFor(() => Player.m_IsDead);
        Assert.False(csInGameUIManager.Instance.m_SkillGreedyBuff.enabled);
        Assert.Contains("[sound] GameOver", printed);
        Assert.Contains("[analytics] mission failed Room2", printed);
        Assert.Equal("0%", Panel.m_HPValueText.text);
        Assert.Equal(3000, csUserData.GetThisLevelScore("Room2"));
        Assert.Equal(GameState.GameResult, csGameSettings.m_CurrentGameState);
        Assert.Equal(2, Player.gameObject.layer);

        // The game over panel is hidden at first, open 2 s later, and plays PanelOpen once.
        csPanelGameOver over = Object.FindObjectsOfType<csPanelGameOver>()[0];
        Assert.False(over.m_Body.activeSelf);
        Do("wait 2");
        Assert.Equal(1, over.m_OpenState);
        Do("wait 1");
        Assert.Equal(1, Count(Printed(), "[sound] PanelOpen"));
        Do("wait 7");
        Assert.True(csInGameUIManager.Instance.m_BadlyBuff.enabled);

        Do("gaze Restart", "tap", "wait 1.1");
        Assert.Equal("Room2", Scene);
        Assert.False(Player.m_IsDead);
    }
}
