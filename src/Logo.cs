/*
 * Plays a splash sequence that shows the first sprite and raises the logo's fill amount and the
 * canvas group's alpha from 0 to 1. It holds one second, lowers both to 0, holds again, then loads
 * the scene named m_nextLevelName. Each fade moves by a fixed step per physics update, so its
 * length follows the fixed timestep.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
    public Sprite[] texs;
    public Image logo;//logo的图片
    public CanvasGroup m_Group;

    protected Vector2 screenSize;
    public string m_nextLevelName = "Level1";//下个关卡名字
    public int m_CheckState = 0;
    private void Awake()
    {
        // Hiding the group in Awake keeps the logo from showing before the fade starts; texs needs
        // at least one entry, and only index 0 is ever used.
        logo.sprite = texs[0];
        m_Group.alpha = 0;
    }

    void Start()
    {
        StartCoroutine(StartCor());
    }

    IEnumerator StartCor()
    {
        int spriteIndex = 0;
        logo.sprite = texs[spriteIndex];

        yield return StartCoroutine(FadeTo(0f, 1f, 0.01f));
        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(FadeFrom(1f, 0f, 0.01f));
        yield return new WaitForSeconds(1f);

        //载入主菜单
        SceneManager.LoadScene(m_nextLevelName);
    }

    IEnumerator FadeTo(float fromA, float toA, float speed)
    {
        float cacheA = fromA;
        // From 0 in 0.01 steps this runs about 100 physics updates, and the last value written is
        // slightly above toA.
        while (cacheA <= toA)
        {
            yield return new WaitForFixedUpdate();
            cacheA += speed;
            logo.fillAmount = cacheA;
            m_Group.alpha = cacheA;
        }
    }

    IEnumerator FadeFrom(float fromA, float toA, float speed)
    {
        float cacheA = fromA;
        // Fill is written before the decrement and alpha after it, so alpha stays one step lower
        // and ends slightly below toA.
        while (cacheA >= toA)
        {
            yield return new WaitForFixedUpdate();
            logo.fillAmount = cacheA;
            cacheA -= speed;
            m_Group.alpha = cacheA;
        }
    }
}
