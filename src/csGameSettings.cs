/*
 * Static fields hold state shared across scenes and scripts; csPlayer reads m_IsLoading and
 * m_CurrentGameState every frame and sets GameResult when HP runs out.
 */
using UnityEngine;

public class csGameSettings
{
    public static int m_CurrentSelectChapterIndex;//章节
    public static GameObject m_CurrentLanguage;//当前语言
    public static string m_CurrentMainMenuBtnName = string.Empty;
    public static GameState m_CurrentGameState;//当前游戏状态
    public static bool m_IsLoading = false;//载入什么
    public static int m_LogoState = -1;
}
