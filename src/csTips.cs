/*
 * Loops a TextMesh tip through three states: hold fully visible for 2 s (state 2), fade out (state
 * 1), fade back in (state 0), then hold again. Every timer uses unscaled time, so the cycle keeps
 * running while the time scale is 0.
 */
using UnityEngine;

public class csTips : MonoBehaviour
{
    public TextMesh m_Tips;
    private float m_TempTime;
    private float m_FlashSpeed = 1;
    private float m_WaitTime = 2;

    private int m_TipState = 2;
    private void Update()
    {
        if (m_TipState == 2)
        {
            if (m_WaitTime > 0)
            {
                m_WaitTime -= Time.unscaledDeltaTime;
            }
            else
            {
                m_WaitTime = 2;
                m_TipState = 1;
                m_TempTime = 1;
            }
        }
        else if (m_TipState == 1)
        {
            if (m_TempTime > 0)
            {
                // Each fade lasts 1 / m_FlashSpeed seconds, and m_TempTime also serves as the
                // alpha.
                m_TempTime -= Time.unscaledDeltaTime * m_FlashSpeed;
                m_Tips.color = new Color(1, 1, 1, m_TempTime);
            }
            else
            {
                m_Tips.color = new Color(1, 1, 1, 0);
                m_TipState = 0;
                m_TempTime = 0;
            }
        }
        else if (m_TipState == 0)
        {
            if (m_TempTime < 1)
            {
                m_TempTime += Time.unscaledDeltaTime * m_FlashSpeed;
                m_Tips.color = new Color(1, 1, 1, m_TempTime);
            }
            else
            {
                m_Tips.color = Color.white;
                m_TipState = 2;
                m_TempTime = 1;
            }
        }
    }
}
