/*
 * When the Camera-tagged collider enters this trigger, switches to the result state, saves the
 * level's temporary rating and score, stops player movement, unlocks the next level and reports
 * completion under the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Finish : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Camera"))
		{
			csGameSettings.m_CurrentGameState = GameState.GameResult;
			csUserData.SetThisLevelRating(csGameManager.Instance.m_ThisLevelName, csUserData.m_ThisLevelTempRating);
			csUserData.SetThisLevelScore(csGameManager.Instance.m_ThisLevelName, csUserData.m_ThisLevelTempScore);
			csGameManager.Instance.m_Player.m_CanMove = false;
			csUserData.UnlockLevel(csGameManager.Instance.m_NextLevelName);

            GAUtils.m_Instance.CompleteLevel(SceneManager.GetActiveScene().name);
        }
	}
}
