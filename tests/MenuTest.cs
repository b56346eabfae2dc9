/*
 * Walks the menu flow through the host's commands: the logo splash and its timed fade into the
 * menu scene, the intro and the tap that unlocks browsing, chapter stepping by swipe, gamepad
 * buttons, axis and gazed arrows, the language switch, room cards and entering a room, the back
 * key and gaze feedback. Progress and language are seeded through csUserData or the LANG variable
 * before the menu starts. Checks read scene objects by name, or through csMainMenuManager.Instance
 * and csGameSettings, after commands have advanced time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTest : GameTest
{
    [Fact]
    public void SplashFadesTheLogoThenLoadsTheMenu()
    {
        Start();
        Do("wait 1");
        // At 1 s the logo is about half faded in; at 2.5 s it is fully shown, at 5.5 s faded out
        // while the scene is still Logo, and at 6.5 s MainMenu has loaded.
        Assert.InRange(Find<CanvasGroup>("Logo").alpha, 0.4f, 0.6f);
        Do("wait 1.5");
        Assert.Equal(1, Find<CanvasGroup>("Logo").alpha, 1);
        Do("wait 3");
        Assert.Equal("Logo", Scene);
        Assert.True(Find<CanvasGroup>("Logo").alpha < 0.01f);
        Do("wait 1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void IntroFadesInBlinksTheTipAndUnlocksBrowsingAfterATap()
    {
        Start("MainMenu");
        Do("wait 1.1");
        Assert.Equal(0, Find<SpriteRenderer>("Fade").color.a);
        string printed = Printed();
        Assert.Contains("Stand-in HMD", printed);
        Assert.Contains("[error] Arrow LeftBtn", printed);
        TextMesh tip = Find<TextMesh>("Tips");
        Assert.Equal("Tap to start", tip.text);
        Do("wait 1.6");
        // Partway through its blink the tip's alpha sits strictly between 0.1 and 0.9.
        Assert.InRange(tip.color.a, 0.1f, 0.9f);

        Do("tap");
        Assert.False(tip.gameObject.activeSelf);
        Assert.True(Find<Animator>("Logo").GetBool("LogoMove"));
        // After the tap the first left swipe starts the centre move and selects chapter 1; 5 s
        // later another left swipe reaches chapter 2.
        Do("swipe left", "wait 0.5");
        Assert.True(Find<Animator>("Center").GetBool("CenterMove"));
        Assert.Equal(1, csGameSettings.m_CurrentSelectChapterIndex);
        Do("wait 5", "swipe left");
        Assert.Equal(2, csGameSettings.m_CurrentSelectChapterIndex);

        // A later visit skips the intro.
        Start("MainMenu");
        // Only the test constructor resets csGameSettings, so state from the first run carries
        // into this second start.
        Do("wait 0.1");
        Assert.False(Find<Animator>("Logo").enabled);
        // Exact equality: with the intro skipped, the logo and centre are placed at these fixed
        // coordinates.
        Assert.Equal(-156.7f, GameObject.Find("Logo").transform.position.y);
        Assert.Equal(98, GameObject.Find("Logo").transform.position.z);
        Assert.Equal(-5.6f, GameObject.Find("Center").transform.position.y);
    }

    [Fact]
    public void BrowsingMovesScrollWaypointGemAndPlaysTheMoveSound()
    {
        // A last entered level of 3 makes the menu open on chapter 3.
        csUserData.SetLastIntoLevel(3);
        StartMenu();
        csMainMenuManager menu = csMainMenuManager.Instance;
        Assert.Equal(3, csGameSettings.m_CurrentSelectChapterIndex);
        Printed();

        Do("swipe left", "wait 0.4");
        Assert.Equal(4, csGameSettings.m_CurrentSelectChapterIndex);
        // The scroll position is (4 - 1) / 9, so chapter 1 gives 0, as the range test below
        // checks.
        Assert.Equal(3 / 9f, menu.m_ChapterScrollRect.horizontalNormalizedPosition);
        Assert.Equal(-146.5f + 99, menu.m_WayPoint.anchoredPosition3D.x, 3);
        // The gem colour is MatColor at index 3, one below the chapter number.
        Assert.Equal(menu.MatColor[3], menu.DiaMat.GetColor("_MainColor"));
        Assert.Contains("[sound] MoveLeft", Printed());

        Do("swipe right", "wait 0.4");
        Assert.Equal(3, csGameSettings.m_CurrentSelectChapterIndex);
        Assert.Contains("[sound] MoveRight", Printed());

        // From 3, button 4 raises the index as a left swipe does and button 5 lowers it: 4, then
        // 3, then 2.
        Do("key JoystickButton4", "wait 0.4", "key JoystickButton5", "wait 0.4", "key JoystickButton5", "wait 0.4");
        Assert.Equal(2, csGameSettings.m_CurrentSelectChapterIndex);

        // The axis steps once past its dead zone and re-arms near 0.
        Do("axis 1", "wait 0.4", "axis 0.9", "wait 0.4");
        Assert.Equal(3, csGameSettings.m_CurrentSelectChapterIndex);
        Do("axis 0.2", "axis -1", "wait 0.4");
        Assert.Equal(2, csGameSettings.m_CurrentSelectChapterIndex);
        // The axis value stays set until changed, so it is returned to rest before the gaze steps.
        Do("axis 0");

        // Gaze and tap on an arrow steps once, though both its pointer-down and the tap reach it.
        Do("gaze Arrow LeftBtn", "tap", "wait 0.4");
        // The left arrow raises the index as a left swipe does, and the right arrow lowers it.
        Assert.Equal(3, csGameSettings.m_CurrentSelectChapterIndex);
        Do("gaze Arrow RightBtn", "tap", "wait 0.4");
        Assert.Equal(2, csGameSettings.m_CurrentSelectChapterIndex);
    }

    [Fact]
    public void ChapterIndexStaysWithin1To10()
    {
        csUserData.SetLastIntoLevel(10);
        StartMenu();
        Printed();
        // Chapter 10 is the top: a left swipe keeps it and plays no sound, and ten right swipes
        // stop at 1 with the scroll at 0.
        Do("swipe left", "wait 0.4");
        Assert.Equal(10, csGameSettings.m_CurrentSelectChapterIndex);
        Assert.DoesNotContain("[sound]", Printed());
        for (int i = 0; i < 10; i++)
        {
            Do("swipe right", "wait 0.4");
        }
        Assert.Equal(1, csGameSettings.m_CurrentSelectChapterIndex);
        Assert.Equal(0, csMainMenuManager.Instance.m_ChapterScrollRect.horizontalNormalizedPosition);
    }

    [Fact]
    public void LanguageChoiceSwitchesLogosMarksCardsAndTexts()
    {
        System.Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
        csUserData.SetThisLevelScore("Room1", 1200);
        StartMenu();
        // LANG is reset before the checks, so the Chinese language read below must have been
        // stored rather than read from the environment again.
        System.Environment.SetEnvironmentVariable("LANG", "C.UTF-8");
        csMainMenuManager menu = csMainMenuManager.Instance;
        Assert.Equal(LanguageType.Chinese, csUserData.GetUserLanguage());
        // The score card shows the Chinese best-score label followed by the score.
        Assert.Equal("最高分 1200", menu.m_Rooms[0].m_ScoreText.text);

        // Gazing the en-us button and tapping it switches the logos, the unselected marks, the
        // score card and localized text lookups at once.
        Do("gaze en-us", "tap");
        Assert.Equal(LanguageType.English, csUserData.GetUserLanguage());
        Assert.False(menu.m_ChineseLogo.activeSelf);
        Assert.True(menu.m_EnglishLogo.activeSelf);
        Assert.True(menu.m_ChineseUnselected.enabled);
        Assert.False(menu.m_EnglishUnselected.enabled);
        Assert.Equal("Best 1200", menu.m_Rooms[0].m_ScoreText.text);
        Assert.Equal("Full Life ready", xmLocalizationManager.Instance.GetTextNameById("100003"));

        // Local texts read the language when enabled; local images pick theirs on Awake.
        Text tip = menu.m_Rooms[1].m_UnlockTipText;
        Assert.Equal("通过上一关即可解锁本关", tip.text);
        tip.gameObject.SetActive(false);
        tip.gameObject.SetActive(true);
        Assert.Equal("Clear the room before to unlock this one", tip.text);
        Assert.Equal("Room1 Title ZH", Find<Image>("Room1 Title").sprite.name);
        // A fresh MainMenu start runs Awake again, so the title sprite and the tip now come out in
        // English.
        Start("MainMenu");
        Do("wait 0.1");
        Assert.Equal("Room1 Title EN", Find<Image>("Room1 Title").sprite.name);
        Assert.Equal("Tap to start", Find<TextMesh>("Tips").text);

        // The zh-cn button switches back, and the new menu instance shows the Chinese logo again.
        Do("gaze zh-cn", "tap");
        Assert.Equal(LanguageType.Chinese, csUserData.GetUserLanguage());
        Assert.True(csMainMenuManager.Instance.m_ChineseLogo.activeSelf);
    }

    [Fact]
    public void RoomCardsShowProgressLockedTipsAndEnterUnlockedRooms()
    {
        // Room1 gets a best score of 1200 and rating 2, Room2 is unlocked with no score, and Room3
        // stays locked; cards are indexed from 0, so rooms[2] is Room3.
        csUserData.SetThisLevelScore("Room1", 1200);
        csUserData.SetThisLevelRating("Room1", 2);
        csUserData.UnlockLevel("Room2");
        StartMenu();
        csRoomDetail[] rooms = csMainMenuManager.Instance.m_Rooms;
        Assert.Equal("Best 1200", rooms[0].m_ScoreText.text);
        Assert.Equal("Rating2", rooms[0].m_RatingImg.sprite.name);
        Assert.False(rooms[0].m_UnlockObj.activeSelf);
        Assert.False(rooms[1].m_ScoreObj.activeSelf);
        Assert.True(rooms[2].m_UnlockObj.activeSelf);

        // Tapping a locked room shows its tip at full alpha; after a second tap 2 s later it is
        // still full 4 s after the first tap and gone 1.1 s after that, with the scene unchanged.
        Do("gaze Room3", "tap");
        Assert.Equal(1, rooms[2].m_UnlockTip.alpha);
        Do("wait 2", "tap", "wait 2");
        Assert.Equal(1, rooms[2].m_UnlockTip.alpha);
        Do("wait 1.1");
        Assert.Equal(0, rooms[2].m_UnlockTip.alpha);
        Assert.Equal("MainMenu", Scene);
        Printed();

        // Entering an unlocked room plays its sound and records level 2 as the last entered; by
        // 0.5 s the music is about half volume and the screen is darkening, and by 1.1 s Room2 has
        // loaded in the InGame state.
        Do("gaze Room2", "tap");
        Assert.Contains("[sound] EnterRoom", Printed());
        Assert.Equal(2, csUserData.GetLastIntoLevel());
        Do("wait 0.5");
        Assert.InRange(Find<AudioSource>("Music").volume, 0.4f, 0.6f);
        Assert.True(Find<SpriteRenderer>("Fade").color.a > 0.4f);
        Do("wait 0.6");
        Assert.Equal("Room2", Scene);
        Assert.Equal(GameState.InGame, csGameSettings.m_CurrentGameState);
    }

    [Fact]
    public void BackInTheMenuOpensTheQuitConfirmation()
    {
        StartMenu();
        Printed();
        Do("back");
        // A back press in the browsing menu prints the platform's quit confirmation request.
        Assert.Contains("[platform] confirm quit dialog", Printed());
    }

    [Fact]
    public void GazeInTheMenuStoresTheButtonAndShowsTheCentreDot()
    {
        StartMenu();
        SpriteRenderer dot = csMainMenuManager.Instance.m_CursorCenterPoint;
        // Gazing a room stores its name and shows the centre dot; an empty gaze sets the name back
        // to an empty string and hides the dot.
        Do("gaze Room4");
        Assert.Equal("Room4", csGameSettings.m_CurrentMainMenuBtnName);
        Assert.True(dot.enabled);
        Do("gaze");
        Assert.Equal(string.Empty, csGameSettings.m_CurrentMainMenuBtnName);
        Assert.False(dot.enabled);
    }
}
