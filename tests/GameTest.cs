using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a cleared world and fresh game state, runs the host's commands, and keeps
/// what the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter m_Console = Console.Out;
    private readonly StringWriter m_Out = new StringWriter();
    private Host m_Host;

    protected GameTest()
    {
        Engine.Reset();
        csGameSettings.m_LogoState = -1;
        csGameSettings.m_CurrentGameState = GameState.MainMenu;
        csGameSettings.m_IsLoading = false;
        csGameSettings.m_CurrentMainMenuBtnName = string.Empty;
        csUserData.m_ThisLevelTempScore = 0;
        csUserData.m_ThisLevelTempHit = 0;
        csUserData.m_ThisLevelTempRating = 0;
        OVRInput.m_GamepadConnected = false;
        UnityEngine.Random.InitState(1);
        Console.SetOut(m_Out);
    }

    public void Dispose()
    {
        Console.SetOut(m_Console);
    }

    /// <summary>
    /// What the game printed since the last call.
    /// </summary>
    protected string Printed()
    {
        string text = m_Out.ToString();
        m_Out.GetStringBuilder().Clear();
        return text;
    }

    protected void Start(string scene = "Logo")
    {
        m_Host = new Host(scene);
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            m_Host.Execute(command);
        }
    }

    /// <summary>
    /// The menu after its intro, ready to browse.
    /// </summary>
    protected void StartMenu()
    {
        Start("MainMenu");
        Do("wait 1", "tap", "wait 6");
    }

    /// <summary>
    /// A room entered as the menu enters it, after its one-second fade-in.
    /// </summary>
    protected void StartRoom(int room)
    {
        csGameSettings.m_CurrentGameState = GameState.InGame;
        Start("Room" + room);
        Do("wait 1.1");
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static csPlayer Player
    {
        get { return csGameManager.Instance.m_Player; }
    }

    protected static csPanelInGame Panel
    {
        get { return csInGameUIManager.Instance.m_InGameUIScripts; }
    }

    /// <summary>
    /// The player's hit points, which the game keeps private.
    /// </summary>
    protected static float HP
    {
        get { return (float)s_TotalHP.GetValue(Player); }
        set { s_TotalHP.SetValue(Player, value); }
    }

    private static readonly System.Reflection.FieldInfo s_TotalHP = typeof(csPlayer).GetField("m_TotalHP", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

    protected static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }
}
