using UnityEngine;

/// <summary>
/// 读取本地的用户数据，方便游戏中反复访问
/// </summary>
public class csUserData : MonoBehaviour
{
    /// <summary>
    /// 本次游戏的临时分数
    /// </summary>
    public static int m_ThisLevelTempScore = 0;
    /// <summary>
    /// 本次游戏的Hit次数
    /// </summary>
    public static int m_ThisLevelTempHit;
    /// <summary>
    /// 本次游戏的评级
    /// </summary>
    public static int m_ThisLevelTempRating;

    /// <summary>
    /// 设置分数，反正比以前的要大才会覆盖
    /// </summary>
    /// <param name="levelname"></param>
    /// <param name="score"></param>
    public static void SetThisLevelScore(string levelname, int score)
    {
        // Saves only a new best; an equal or lower score keeps the stored one.
        if(score > PlayerPrefs.GetInt(levelname + "Score", 0))
          PlayerPrefs.SetInt(levelname + "Score", score);
    }

    /// <summary>
    /// 获取分数
    /// </summary>
    /// <param name="levelname"></param>
    /// <returns></returns>
    public static int GetThisLevelScore(string levelname)
    {
        return PlayerPrefs.GetInt(levelname + "Score", 0);
    }

    /// <summary>
    /// 更改评级
    /// </summary>
    /// <param name="levelname"></param>
    /// <param name="rating"></param>
    public static void SetThisLevelRating(string levelname, int rating)
    {
        if(rating > PlayerPrefs.GetInt(levelname + "Rating", 0))
            PlayerPrefs.SetInt(levelname + "Rating", rating);
    }

    /// <summary>
    /// 获取评级
    /// </summary>
    /// <param name="levelname"></param>
    /// <returns></returns>
    public static int GetThisLevelRating(string levelname)
    {
        return PlayerPrefs.GetInt(levelname + "Rating", 0);
    }

    /// <summary>
    /// 关卡是否锁住了
    /// 存储值0是锁住了
    /// 存储值1是解锁了
    /// </summary>
    /// <param name="levelname"></param>
    /// <returns></returns>
    public static bool LevelLocked(string levelname)
    {
        // Room1 is always unlocked; other levels stay locked until UnlockLevel stores 1.
        if (levelname == "Room1")
        {
            return false;
        }
        else
        {
            return PlayerPrefs.GetInt(levelname + "Locked", 0) == 0;
        }
    }

    /// <summary>
    /// 解锁关卡
    /// </summary>
    /// <param name="levelname"></param>
    public static void UnlockLevel(string levelname)
    {
        PlayerPrefs.SetInt(levelname + "Locked", 1);
    }

    /// <summary>
    /// 保存上一次进入的关卡ID
    /// </summary>
    public static void SetLastIntoLevel(int i)
    {
        PlayerPrefs.SetInt("LastIntoLevel", i);
    }

    /// <summary>
    /// 读取出来上一次进入的关卡ID
    /// </summary>
    public static int GetLastIntoLevel()
    {
        // Defaults to level 1 when nothing has been saved yet.
        return PlayerPrefs.GetInt("LastIntoLevel", 1);
    }

    /// <summary>
    /// 获得当前设置的语言
    /// </summary>
    public static LanguageType GetUserLanguage()
    {

        // The stored int is cast with no range check, and 0 is the default when nothing is saved.
        LanguageType language = (LanguageType)PlayerPrefs.GetInt("UserLanguage", 0);

        return language;
    }

    /// <summary>
    /// 设置当前的语言
    /// </summary>
    /// <param name="language"></param>
    public static void SetUserLanguage(LanguageType language)
    {
        PlayerPrefs.SetInt("UserLanguage", (int)language);
    }
}
