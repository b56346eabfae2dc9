/*
 * Runs a single level. It registers itself as the shared instance, fades the scene in, and passes
 * pause, restart, next-level and main-menu requests to the audio, UI and fade managers. Score and
 * hit totals live in static csUserData fields. Every change goes through the increase and decrease
 * methods and then SetScore or SetHit, which recompute the star rating and refresh the UI. Each
 * method that leaves the scene zeroes those totals and fades out before loading, because the
 * static fields would otherwise carry into the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class csGameManager : MonoBehaviour
{
    public static csGameManager Instance;

    public Transform m_CenterAnchorT;

    public csPlayer m_Player;

    public string m_ThisLevelName;
    public string m_NextLevelName;

    private void Awake()
    {
        // Only the first instance becomes Instance; a later copy still runs the rest of Awake and
        // stays alive.
        if (Instance == null)
        {
            Instance = this;
        }
        // Awake runs before any Start, so the level start is reported before Start opens the
        // in-game panel.
        GAUtils.m_Instance.BeginLevel(SceneManager.GetActiveScene().name);
        m_ThisLevelName = SceneManager.GetActiveScene().name;

    }

    // Start is called before the first frame update
    void Start()
    {
        
        // StartGame runs only when the one-second fade-in completes, while the state and panel
        // below are set at once.
        csFadeManager.Instance.FadeIn(1, delegate
        {
            StartGame();
        });

        csGameSettings.m_CurrentGameState = GameState.InGame;
        csInGameUIManager.Instance.OpenPanel(UIPanelType.InGame);
    }

    private void StartGame()
    {

    }

    public void PauseGame()
    {
        // A time scale of zero halts scaled-time updates while the pause panel is open.
        Time.timeScale = 0;
        csInGameAudioManager.Instance.PauseBGMusic();
        csGameSettings.m_CurrentGameState = GameState.Pause;
        csInGameUIManager.Instance.OpenPanel(UIPanelType.Pause);
    }

    public void ResumeGame()
    {
        csInGameAudioManager.Instance.PlayBGMusic();
        csInGameUIManager.Instance.OpenPanel(UIPanelType.InGame);
        csInGameUIManager.Instance.ShowDeselectCursor();
    }

    public void RestartGame()
    {
        // The per-level totals are static, so they are cleared here or the reloaded level would
        // start with the old score.
        csUserData.m_ThisLevelTempHit = 0;

        csUserData.m_ThisLevelTempScore = 0;

        csUserData.m_ThisLevelTempRating = 0;

        csInGameAudioManager.Instance.StopBGMusic();

        csFadeManager.Instance.FadeOut(1, delegate 
        {
            // Reloads by the scene name captured in Awake.
            SceneManager.LoadScene(m_ThisLevelName);
        });

        
    }

    public void ToNextLevel()
    {
        csUserData.m_ThisLevelTempHit = 0;

        csUserData.m_ThisLevelTempScore = 0;

        csUserData.m_ThisLevelTempRating = 0;

        csInGameAudioManager.Instance.StopBGMusic();

        csFadeManager.Instance.FadeOut(1, delegate
        {
            // m_NextLevelName is never assigned in this class, so it has to hold a loadable scene
            // name before this runs.
            SceneManager.LoadScene(m_NextLevelName);
        });

        
    }

    public void ToMainMenu()
    {
        csUserData.m_ThisLevelTempHit = 0;

        csUserData.m_ThisLevelTempScore = 0;

        csUserData.m_ThisLevelTempRating = 0;

        csInGameAudioManager.Instance.StopBGMusic();

        csFadeManager.Instance.FadeOut(1, delegate
        {
            // Leaving from the pause panel, the menu must not keep the paused time scale.
            Time.timeScale = 1;
            SceneManager.LoadScene("MainMenu");
        });

        
    }

    /// <summary>
    /// Score that earns three stars; the lower thresholds are integer thirds of it.
    /// </summary>
    public int m_PerfectScore;

    public void IncreaseScore()
    {
        // Each call adds 200, or 400 while the player is in the ScoreDoubler state.
        csUserData.m_ThisLevelTempScore += 200 * ((m_Player.m_PlayerState == PropState.ScoreDoubler)?2:1);
        SetScore(csUserData.m_ThisLevelTempScore);
    }

    public void DecreaseScore(int decrease)
    {
        // if player does not has invincible state
        if (m_Player.m_PlayerState.Equals(PropState.Invincible))
        {
            return;
        }

        // With 150 points and a decrease of 200 the score becomes 0, so it never goes negative.
        if (csUserData.m_ThisLevelTempScore >= decrease)
        {
            csUserData.m_ThisLevelTempScore -= decrease;
        } else
        {
            csUserData.m_ThisLevelTempScore = 0;
        }
        SetScore(csUserData.m_ThisLevelTempScore);
    }

    public void SetScore(float score)
    {
       
        // With m_PerfectScore 3000 the thresholds are 3000, 2000 and 1000, so a score of 1500
        // gives rating 1; integer division rounds down, so 1000 gives thresholds of 666 and 333.
        if (score >= m_PerfectScore)
        {
            csUserData.m_ThisLevelTempRating = 3; 
        } else if (score >= m_PerfectScore * 2 / 3)
        {
            csUserData.m_ThisLevelTempRating = 2;
        } else if (score >= m_PerfectScore / 3)
        {
            csUserData.m_ThisLevelTempRating = 1;
        } else
        {
            csUserData.m_ThisLevelTempRating = 0;
        }

        csInGameUIManager.Instance.m_InGameUIScripts.UpdateScoreInfo(score);
    }

    public void IncreaseHitPoint()
    {
        // Adds two hits while HitDoubler is active, otherwise one.
        csUserData.m_ThisLevelTempHit += (m_Player.m_PlayerState == PropState.HitDoubler) ? 2 : 1; 
        SetHit(csUserData.m_ThisLevelTempHit);
    }

    public void DecreaseHitPoint()
    {
        // if player does not has invincible state
        if (m_Player.m_PlayerState.Equals(PropState.Invincible))
        {
            return;
        }

        // A count of 1 or 0 ends at 0, so hits never go below zero.
        if (csUserData.m_ThisLevelTempHit > 1)
        {
            csUserData.m_ThisLevelTempHit -= 1;
        }
        else
        {
            csUserData.m_ThisLevelTempHit = 0;
        }
        SetHit(csUserData.m_ThisLevelTempHit);
    }

    public void SetHit(int Hit)
    {
        csInGameUIManager.Instance.m_InGameUIScripts.UpdateHit(Hit);
    }
}
