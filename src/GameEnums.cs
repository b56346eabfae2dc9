/// <summary>
/// Where the game is: menu, playing a room, paused, or showing a room's result.
/// </summary>
public enum GameState
{
    MainMenu,
    InGame,
    Pause,
    GameResult
}

/// <summary>
/// The power-up the player is running; None when no power-up is active.
/// </summary>
public enum PropState
{
    None,
    HitDoubler,
    ScoreDoubler,
    FullLife,
    Invincible
}

/// <summary>
/// The in-game panels; None means no panel is open.
/// </summary>
public enum UIPanelType
{
    None,
    InGame,
    Pause,
    GameOver,
    GameSuccess
}

/// <summary>
/// The buff icons shown around the view.
/// </summary>
public enum BufferType
{
    Badly,
    Blue,
    Diamond,
    Energy,
    Greedy,
    Sheild
}

public enum LanguageType
{
    Chinese,
    English
}
