/*
 * Pulses this object's Image alpha up and down, reversing direction when it passes 0.99 going up
 * or 0.01 going down.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialFade : MonoBehaviour
{
    private Image thisImg;
    public float m_FadeSpeed = 10;
    private int dir = -1;
    private void Awake()
    {
        thisImg = GetComponent<Image>();
    }

    void Update()
    {
        // The step scales with the current alpha, so the fade is exponential.
        thisImg.color += new Color(0, 0, 0, thisImg.color.a * dir * Time.deltaTime * m_FadeSpeed);
        if (thisImg.color.a >= 0.99 && dir == 1)
        {
            dir = -1;
        }
        else if (thisImg.color.a <= 0.01 && dir == -1)
        {
            dir = 1;
        }
    }
}
