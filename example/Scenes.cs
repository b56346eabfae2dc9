/*
 * Builds every scene in code: Register hands the Engine a builder callback for each scene name,
 * and each builder creates GameObjects through small helpers, attaches the game's components and
 * fills their fields. Logo leads to MainMenu, and rooms 1 to 10 chain one into the next, with
 * Room10 going back to MainMenu. Each room gets the same UI panels, audio, player and track; only
 * Room1 adds tutorial zones and turns shooting and hit use off. The helpers set name, parent and
 * local position, and sprites and clips are new objects that carry only a name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code from the game's components with their inspector values; the engine
/// reads them from scene files. Art and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Used both as the player's EndDistance and as the z of the Finish collider, so the two stay
    /// equal when this changes.
    /// </summary>
    public const float TrackLength = 300;

    public static void Register()
    {
        Engine.AddScene("Logo", BuildLogo);
        Engine.AddScene("MainMenu", BuildMainMenu);
        for (int i = 1; i <= 10; i++)
        {
            // Each lambda needs its own copy; captured directly, the shared loop variable would
            // read 11 in every builder once the loop ends.
            int room = i;
            Engine.AddScene("Room" + room, () => BuildRoom(room));
        }
    }

    /// <summary>
    /// z comes before x and y, so Obj("Waves", parent, 250, 0, 5) sits at (0, 5, 250). The position
    /// is set after parenting, so it is local to the parent.
    /// </summary>
    private static GameObject Obj(string name, Transform parent = null, float z = 0, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The object is created and then deactivated.
    /// </summary>
    private static GameObject Hidden(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    private static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    private static AudioSource Source(string name, Transform parent, string clip, float volume = 1)
    {
        AudioSource source = Add<AudioSource>(name, parent);
        // A null clip name leaves the source with no clip.
        source.clip = clip == null ? null : Clip(clip);
        source.volume = volume;
        return source;
    }

    /// <summary>
    /// A gazeable button, as the event system reaches it.
    /// </summary>
    private static GameObject ButtonObj(string name, Transform parent, float x = 0, float y = 0)
    {
        // Host finds the Button here with GetComponent to click it, and sends pointer events to
        // any handler interfaces the added components implement.
        GameObject go = Obj(name, parent, 0, x, y);
        go.AddComponent<Button>();
        go.AddComponent<csButtonEventHandle>();
        return go;
    }

    private static Image Img(string name, Transform parent, float fill = 1)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = Art(name);
        // Passing 0 makes an empty image, which Show leaves out because of its fillAmount check.
        image.fillAmount = fill;
        return image;
    }

    private static csFadeManager Fade()
    {
        // An opaque black sprite at the scene root, carrying the fade component.
        SpriteRenderer black = Add<SpriteRenderer>("Fade");
        black.color = new Color(0, 0, 0, 1);
        return black.gameObject.AddComponent<csFadeManager>();
    }

    private static BoxCollider Box(GameObject go, float width, float depth, bool zone)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The box is width by width by depth, so Box(go, 10, 1, true) makes a 10 by 10 wall one
        // unit thick across the track. Layer 2 is Unity's Ignore Raycast layer, so zone boxes stay
        // out of raycasts that use the default layer mask.
        box.size = new Vector3(width, width, depth);
        if (zone)
        {
            go.layer = 2;
        }
        return box;
    }

    private static void BuildLogo()
    {
        GAUtils ga = Add<GAUtils>("GAUtils");
        ga.m_AppID = "stand-in-app";
        ga.m_ChannelID = "example";
        Logo logo = Add<Logo>("Logo");
        logo.m_Group = logo.gameObject.AddComponent<CanvasGroup>();
        // The logo image starts at zero fill.
        logo.logo = Img("LogoImage", logo.transform, 0);
        logo.texs = new Sprite[] { Art("LogoSprite") };
        logo.m_nextLevelName = "MainMenu";
    }

    private static void BuildMainMenu()
    {
        csMainMenuManager menu = Add<csMainMenuManager>("MainMenuManager");
        Add<csMainMenuUIManager>("MainMenuUI");
        Fade();
        Add<OculusManager>("OculusManager");
        Add<MeshRenderer>("gemstone");
        // Ten colours running from green to red at a fixed blue of 0.5: i = 0 gives (0, 1, 0.5), i
        // = 9 gives (1, 0, 0.5), and i = 4 gives about (0.44, 0.56, 0.5).
        menu.MatColor = new Color[10];
        for (int i = 0; i < 10; i++)
        {
            menu.MatColor[i] = new Color(i / 9f, 1 - i / 9f, 0.5f);
        }
        menu.m_ChineseLogo = Obj("Logo ZH");
        menu.m_EnglishLogo = Obj("Logo EN");
        menu.m_Logo = Add<Animator>("Logo");
        menu.m_Center = Add<Animator>("Center");
        TextMesh tip = Add<TextMesh>("Tips");
        tip.gameObject.AddComponent<csTips>().m_Tips = tip;
        tip.gameObject.AddComponent<xmLocalTextMesh>().id = "200002";
        menu.m_TipsTextMesh = tip.gameObject;
        menu.m_CursorCenterPoint = Add<SpriteRenderer>("CursorCenter");
        // Disabled, so Show leaves it out until something enables it.
        menu.m_CursorCenterPoint.enabled = false;
        menu.m_MoveLevelAudio = Source("MoveLevel", null, null);
        menu.m_MoveToLeftAudioClip = Clip("MoveLeft");
        menu.m_MoveToRightAudioClip = Clip("MoveRight");
        menu.m_WayPoint = Obj("WayPoint").AddComponent<RectTransform>();
        menu.m_WayPointImg = menu.m_WayPoint.gameObject.AddComponent<Image>();
        menu.m_ChapterScrollRect = Add<ScrollRect>("Chapters");

        menu.m_Rooms = new csRoomDetail[10];
        for (int i = 1; i <= 10; i++)
        {
            // The cards lie in one row at y = 600 with x = 100 * i - 550: Room1 at -450, Room10 at
            // 450, 100 apart. Each card is a gazeable button, and m_Rooms holds Room i at index i
            // - 1.
            GameObject card = ButtonObj("Room" + i, menu.m_ChapterScrollRect.transform, 100 * i - 550, 600);
            csRoomDetail room = card.AddComponent<csRoomDetail>();
            xmLocalImage title = Img("Room" + i + " Title", card.transform).gameObject.AddComponent<xmLocalImage>();
            title.m_ZHSprite = Art("Room" + i + " Title ZH");
            title.m_ENSprite = Art("Room" + i + " Title EN");
            room.m_UnlockObj = Img("Room" + i + " Lock", card.transform).gameObject;
            room.m_ScoreObj = Obj("Room" + i + " Best", card.transform);
            room.m_ScoreText = room.m_ScoreObj.AddComponent<Text>();
            room.m_RatingImg = Img("Room" + i + " Rating", card.transform);
            room.m_RatingObj = room.m_RatingImg.gameObject;
            room.m_RatingSprites = new Sprite[] { Art("Rating1"), Art("Rating2"), Art("Rating3") };
            room.m_UnlockTip = Add<CanvasGroup>("Room" + i + " UnlockTip", card.transform);
            // At alpha 0 the tip's Text counts as hidden in Show until the group's alpha rises.
            room.m_UnlockTip.alpha = 0;
            room.m_UnlockTipText = room.m_UnlockTip.gameObject.AddComponent<Text>();
            room.m_UnlockTip.gameObject.AddComponent<xmLocalText>().id = "200003";
            menu.m_Rooms[i - 1] = room;
        }
        // Only the left arrow sets m_IsLeft; the right arrow keeps the default and also gets a
        // test component.
        ButtonObj("Arrow LeftBtn", null, -200).AddComponent<csArrowDetail>().m_IsLeft = true;
        GameObject right = ButtonObj("Arrow RightBtn", null, 200);
        right.AddComponent<csArrowDetail>();
        right.AddComponent<test>();
        // Each image is a child of its language button, so gazing at "zh-cn" or "en-us" reaches
        // the Button rather than the image.
        menu.m_ChineseUnselected = Img("zh-cn Unselected", ButtonObj("zh-cn", null, -50, -800).transform);
        menu.m_EnglishUnselected = Img("en-us Unselected", ButtonObj("en-us", null, 50, -800).transform);
        menu.m_ToRoomAudio = Source("ToRoom", null, "EnterRoom");
        menu.m_ControllImg = Img("Gamepad", null);
        menu.m_BackgroundMusic = Source("Music", null, "MenuMusic");
    }

    private static Image[] Dots(string name, int count, Transform parent)
    {
        Image[] dots = new Image[count];
        for (int i = 0; i < count; i++)
        {
            dots[i] = Img(name + (i + 1), parent);
        }
        return dots;
    }

    private static GameObject Body(csUIPanelBase panel, UIPanelType type)
    {
        panel.m_Type = type;
        // The name comes from the enum member, e.g. UIPanelType.GameOver gives "GameOver Body";
        // the body starts inactive.
        panel.m_Body = Hidden(type + " Body", panel.transform);
        return panel.m_Body;
    }

    private static Button PanelButton(string name, GameObject body)
    {
        GameObject button = ButtonObj(name, body.transform);
        Add<Text>(name + " Label", button.transform).text = name;
        // The label text is the button's own name, so Show lists it under "<name> Label".
        return button.GetComponent<Button>();
    }

    private static void BuildRoom(int n)
    {
        csGameManager game = Add<csGameManager>("GameManager");
        game.m_PerfectScore = 3000;
        // Room3 leads to Room4, and Room10 leads back to MainMenu.
        game.m_NextLevelName = n < 10 ? "Room" + (n + 1) : "MainMenu";
        Fade();

        csInGameUIManager ui = Add<csInGameUIManager>("InGameUI");
        // Buff icons are sprite renderers under the UI object, created disabled so Show omits them
        // until they are turned on.
        SpriteRenderer Buff(string name)
        {
            SpriteRenderer buff = Add<SpriteRenderer>(name, ui.transform);
            buff.enabled = false;
            return buff;
        }
        ui.m_BadlyBuff = Buff("Badly Buff");
        ui.m_BlueBuff = Buff("Blue Buff");
        ui.m_SkillDiamondBuff = Buff("Diamond Buff");
        ui.m_SkillEnergyBuff = Buff("Energy Buff");
        ui.m_SkillGreedyBuff = Buff("Greedy Buff");
        ui.m_SkillSheildBuff = Buff("Sheild Buff");
        ui.m_CursorRedPoint = Buff("CursorRed");

        csInGameAudioManager audio = Add<csInGameAudioManager>("Audio");
        audio.m_SoundEffect = Source("SoundEffect", audio.transform, null);
        // The music source starts at volume 0, while m_BackgroundVolum is set separately to 0.5.
        audio.m_BackgroundMusic = Source("Music", audio.transform, "RoomMusic", 0);
        audio.m_BackgroundVolum = 0.5f;
        audio.m_ErrorClip = Clip("Error");
        audio.m_UseHitClip = Clip("UseHit");
        audio.m_GameOverClip = Clip("GameOver");
        audio.m_BadlyClip = Clip("Hurt");
        audio.m_InGameUIClip = Clip("PanelOpen");

        GameObject playerObj = Obj("Player");
        // Host's look command rotates the CenterAnchor child through m_CenterAnchorT, which works
        // only while a room's game manager exists.
        playerObj.tag = "Camera";
        Box(playerObj, 1, 1, false).isTrigger = true;
        game.m_CenterAnchorT = Obj("CenterAnchor", playerObj.transform).transform;
        csPlayer player = playerObj.AddComponent<csPlayer>();
        game.m_Player = player;
        player.EndDistance = TrackLength;
        player.m_BaseMoveSpeed = 0.3f;
        player.m_TutorialTempSpeed = 0.3f;
        player.m_SpeedConvertHP = 6;
        // Only Room1 runs without the curve. The curve is 0.1 at 0, peaks at 0.3 at the middle and
        // ends at 0.
        player.m_MovedByCurve = n > 1;
        player.m_MoveSpeedCurve = new AnimationCurve(new Keyframe(0, 0.1f), new Keyframe(0.5f, 0.3f), new Keyframe(1, 0));

        BuildInGamePanel();
        csPanelPause pause = Add<csPanelPause>("PausePanel");
        GameObject body = Body(pause, UIPanelType.Pause);
        pause.m_Background = Img("Pause Background", body.transform, 0);
        pause.m_ContinueBtn = PanelButton("Continue", body);
        pause.m_RestartBtn = PanelButton("Restart", body);
        pause.m_MenuBtn = PanelButton("Menu", body);
        csPanelGameOver over = Add<csPanelGameOver>("GameOverPanel");
        body = Body(over, UIPanelType.GameOver);
        over.m_Background = Img("GameOver Background", body.transform, 0);
        over.m_RestartBtn = PanelButton("Restart", body);
        over.m_MenuBtn = PanelButton("Menu", body);
        csPanelGameSuccess success = Add<csPanelGameSuccess>("GameSuccessPanel");
        body = Body(success, UIPanelType.GameSuccess);
        success.m_Background = Img("Success Background", body.transform, 0);
        success.m_NextBtn = PanelButton("Next", body);
        success.m_MenuBtn = PanelButton("Menu", body);
        success.m_RatingImg = Img("Success Rating", body.transform, 0);
        // Four result sprites, Rating0 to Rating3, where each menu card has three, Rating1 to
        // Rating3.
        success.m_RatingSprite = new Sprite[] { Art("Rating0"), Art("Rating1"), Art("Rating2"), Art("Rating3") };

        BuildTrack(player, n == 1);
    }

    private static void BuildInGamePanel()
    {
        csPanelInGame panel = Add<csPanelInGame>("InGamePanel");
        Transform body = Body(panel, UIPanelType.InGame).transform;
        panel.m_GetDotColor = Color.white;
        // Collected dots are white and uncollected ones the same white at 30% alpha.
        panel.m_UnGetDotColor = new Color(1, 1, 1, 0.3f);

        panel.m_ScoreObj = Obj("Score", body);
        panel.m_ScoreBGT = Obj("ScoreBG", panel.m_ScoreObj.transform).transform;
        panel.m_ScoreText = Add<Text>("ScoreText", panel.m_ScoreBGT);
        panel.m_ScoreCircleImg = Img("ScoreCircle", panel.m_ScoreBGT, 0);
        panel.m_ScoreCenter = Obj("ScoreCenter", panel.m_ScoreBGT).transform;
        // Three score dots and four hit dots, numbered from 1: ScoreDot1 to ScoreDot3, HitDot1 to
        // HitDot4.
        panel.m_ScoreDots = Dots("ScoreDot", 3, panel.m_ScoreObj.transform);

        panel.m_HITObj = Obj("HIT", body);
        panel.m_HitBGT = Obj("HitBG", panel.m_HITObj.transform).transform;
        panel.m_HitText = Add<Text>("HitText", panel.m_HitBGT);
        panel.m_HitCircleImg = Img("HitCircle", panel.m_HitBGT, 0);
        panel.m_HitCenter = Obj("HitCenter", panel.m_HitBGT).transform;
        panel.m_HitDots = Dots("HitDot", 4, panel.m_HITObj.transform);

        panel.m_HPObj = Obj("HP", body);
        panel.m_HPRT = Obj("HPBox", panel.m_HPObj.transform).AddComponent<RectTransform>();
        panel.m_HPRT.sizeDelta = new Vector2(60, 60);
        panel.m_HPValueText = Add<Text>("HPText", panel.m_HPRT);
        panel.m_HPCircleImg = Img("HPCircle", panel.m_HPRT);
        // The hurt image starts fully transparent and inactive.
        panel.m_HPGetHurtImg = Img("HurtImage", body);
        panel.m_HPGetHurtImg.color = new Color(1, 1, 1, 0);
        panel.m_HPGetHurtImg.gameObject.SetActive(false);

        panel.m_ProcessObj = Obj("Process", body);
        panel.m_ProcessSlider = panel.m_ProcessObj.AddComponent<Slider>();
        panel.m_ProcessValueText = Add<Text>("ProcessText", panel.m_ProcessObj.transform);

        panel.m_SkillG = Hidden("Skill", body);
        panel.m_SkillIconImg = Img("SkillIcon", panel.m_SkillG.transform);
        panel.m_SkillCircleImg = Img("SkillCircle", panel.m_SkillG.transform);
        // Listed in the same order as the PropState members after None.
        panel.m_SkillIconSprites = new Sprite[] { Art("HitDoubler"), Art("ScoreDoubler"), Art("FullLife"), Art("Invincible") };
        panel.m_StateReadyText = Add<Text>("StateReady", body);

        panel.m_TutorialCanvas = Add<CanvasGroup>("Tutorial", body);
        // At alpha 0 the tutorial text counts as hidden in Show.
        panel.m_TutorialCanvas.alpha = 0;
        panel.m_TutorialText = Add<Text>("TutorialText", panel.m_TutorialCanvas.transform);
        panel.m_TutorialShoot = Img("TutorialShoot", body).gameObject;
        panel.m_TutorialShoot.SetActive(false);
        panel.m_TutorialUseHit = Img("TutorialUseHit", body).gameObject;
        panel.m_TutorialUseHit.SetActive(false);
    }

    private static GameObject Diamond(string name, string tag)
    {
        // The bad diamond gets the "Badly" tag, the same tag as the track's hazard.
        GameObject dia = Engine.Prefab(name);
        dia.tag = tag;
        dia.AddComponent<Rigidbody>().isKinematic = true;
        dia.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        return dia;
    }

    /// <summary>
    /// steps holds pairs of a text id and a float seconds value: "300101", 0.5f, "300102", -1f
    /// gives two entries. Floats must be written as float literals; a boxed double such as 0.5
    /// throws InvalidCastException on the cast, and an odd count throws IndexOutOfRangeException.
    /// </summary>
    private static csTutorialCheck Zone(string name, float z, bool stop, params object[] steps)
    {
        GameObject go = Obj(name, null, z);
        Box(go, 10, 1, true);
        csTutorialCheck zone = go.AddComponent<csTutorialCheck>();
        zone.m_NeedStopPlayer = stop;
        zone.m_Tutorials = new System.Collections.Generic.List<TutorialContent>();
        for (int i = 0; i < steps.Length; i += 2)
        {
            zone.m_Tutorials.Add(new TutorialContent { m_TutorialID = (string)steps[i], m_TimeToHide = (float)steps[i + 1] });
        }
        return zone;
    }

    /// <summary>
    /// A box to shoot, a rotation, a hazard, then a second section with waves, an HP reserve and
    /// debris, and the finish. Room1 adds the tutorial zones and starts with shooting and hit use off.
    /// </summary>
    private static void BuildTrack(csPlayer player, bool tutorial)
    {
        Transform section1 = Obj("Section1").transform;
        // The pump box sits 60 units along the track in section 1, tagged "TapIn", with a 2 by 2
        // by 2 collider; its Pumppos child lies 1.5 units back toward the start.
        GameObject boxObj = Obj("PumpBox", section1, 60);
        boxObj.tag = "TapIn";
        Box(boxObj, 2, 2, false);
        boxObj.AddComponent<AudioSource>();
        PumpBox box = boxObj.AddComponent<PumpBox>();
        box.Sound = Clip("BoxPop");
        box.Glow = Add<ParticleSystem>("Glow", boxObj.transform);
        box.ScaleEnd = new Vector3(0.5f, 0.5f, 0.5f);
        box.ObjForce = new Vector3(0, 0, -10);
        box.GoodDia = Diamond("GoodDiamond", "Untagged");
        box.BadDia = Diamond("BadDiamond", "Badly");
        Obj("Pumppos", boxObj.transform, -1.5f);
        TextMesh flyText = Add<TextMesh>("FlyText", boxObj.transform);
        flyText.text = "+200";
        flyText.gameObject.AddComponent<FlyingText>();

        // Past the box, a rotation zone at z = 100 with angle 30 and speed 1, then a 3 by 3 hazard
        // tagged "Badly" at z = 150.
        csRotateTrigger rotate = Obj("RotateTrigger", section1, 100).AddComponent<csRotateTrigger>();
        Box(rotate.gameObject, 10, 1, true);
        rotate.ThisRotation = true;
        rotate.Angle = 30;
        rotate.AngleSpeed = 1;
        GameObject hazard = Obj("Hazard", section1, 150);
        hazard.tag = "Badly";
        Box(hazard, 3, 1, false);

        // Section 2 starts hidden. The DestroyRoom zone at z = 200 holds section 1 as ThisRoom and
        // section 2 as NextRoom.
        GameObject section2 = Hidden("Section2", null);
        DestroyRoom door = Obj("DestroyRoom", null, 200).AddComponent<DestroyRoom>();
        Box(door.gameObject, 10, 1, true);
        door.ThisRoom = section1.gameObject;
        door.NextRoom = section2;
        Obj("Debris", section2.transform, 220).AddComponent<DestroyAll>().Distance = 10;
        Obj("Reserve", section2.transform, 230).AddComponent<AddReserved>().ThisAdd = 20;
        WaveManager waves = Obj("Waves", section2.transform, 250, 0, 5).AddComponent<WaveManager>();
        // Three waves, each created inactive, under a wave manager 5 units above the track at z =
        // 250.
        waves.Waves = new GameObject[] { Hidden("Wave1", waves.transform), Hidden("Wave2", waves.transform), Hidden("Wave3", waves.transform) };
        GameObject finish = Obj("Finish", null, TrackLength);
        Box(finish, 10, 1, true);
        finish.AddComponent<Finish>();

        if (tutorial)
        {
            player.m_PlayerCanShoot = false;
            player.m_PlayerCanUseHit = false;
            // Tutorial zones sit at z = 5, 20, 80 and 120; the first three stop the player, and
            // the player keeps the shoot and hit zones, whose last steps use a hide time of -1.
            Zone("T_PointTeach", 5, true, "300001", 0.5f, "300002", 0.5f, "300003", 0.5f, "300004", 0.5f, "300005", 0.5f, "300006", 0.5f);
            player.m_ShootTutorialCheck = Zone("T_ShootTeach", 20, true, "300101", 0.5f, "300102", -1f);
            player.m_UseHitTutorialCheck = Zone("T_HitTeach", 80, true, "300201", 0.5f, "300202", 0.5f, "300203", 0.5f, "300204", 0.5f, "300205", -1f);
            Zone("T_EnergyCircle", 120, false, "300301", 1f);
        }
    }
}
