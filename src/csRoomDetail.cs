using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡的详细信息
/// </summary>
public class csRoomDetail : MonoBehaviour
{
    /// <summary>
    /// 评级的Obj
    /// </summary>
    public GameObject m_RatingObj;
    /// <summary>
    /// 分数的Obj
    /// </summary>
    public GameObject m_ScoreObj;
    /// <summary>
    /// 解锁的Obj
    /// </summary>
    public GameObject m_UnlockObj;
    /// <summary>
    /// 评级的Sprite
    /// </summary>
    public Sprite[] m_RatingSprites;
    /// <summary>
    /// 分数
    /// </summary>
    public Text m_ScoreText;
    /// <summary>
    /// 评级
    /// </summary>
    public Image m_RatingImg;
    /// <summary>
    /// 是否锁住
    /// </summary>
    public bool m_Locked;
    /// <summary>
    /// 解锁提示
    /// </summary>
    public CanvasGroup m_UnlockTip;
    /// <summary>
    /// 解锁文本1
    /// </summary>
    public Text m_UnlockTipText;

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="locked"></param>
    /// <param name="score"></param>
    /// <param name="rating"></param>
    public void InitData(bool locked, int score, int rating)
    {
        m_Locked = locked;
        m_UnlockObj.SetActive(locked);
        // Score and rating of zero mean none recorded, and their widgets stay hidden.
        if (score > 0)
        {
            m_ScoreObj.SetActive(true);
            m_ScoreText.text = xmLocalizationManager.Instance.GetTextNameById("200001") + " " + score;
        }
        else
        {
            m_ScoreObj.SetActive(false);
        }
        if (rating > 0)
        {
            m_RatingObj.SetActive(true);
            // Rating 1 maps to sprite index 0; ratings above the sprite count throw.
            m_RatingImg.sprite = m_RatingSprites[rating - 1];
        }
        else
        {
            m_RatingObj.SetActive(false);
        }
    }
}
