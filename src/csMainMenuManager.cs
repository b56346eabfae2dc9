/*
 * Runs the main menu. Start restores the saved chapter and language, positions the chapter
 * scroller and gem colour, and fades the screen in. Each frame, unless loading is set, it reads
 * swipe, tap, gamepad and stick input. Depending on the logo state, that input either starts the
 * logo animation or changes chapter, switches language or opens a room. The hovered button name
 * written by the pointer handlers decides what a tap does.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Main menu controller: m_LogoState -1 waits for a start tap, 0 while the logo animates, 1 when
/// chapter browsing and room selection are live.
/// </summary>
public class csMainMenuManager : MonoBehaviour
{
	public static csMainMenuManager Instance;

	public GameObject m_ChineseLogo;
	public GameObject m_EnglishLogo;

	/// <summary>
	/// Resting positions used when the logo animation has already played, so returning to the menu
	/// skips it.
	/// </summary>
	private Vector3 m_LogoPosNotFirst = new Vector3(0, -156.7f, 98);
	public Animator m_Logo;
	private Vector3 m_CenterPosNotFirst = new Vector3(0, -5.6f, 0);
	public Animator m_Center;
	public GameObject m_TipsTextMesh;

	public SpriteRenderer m_CursorCenterPoint;

	public csRoomDetail[] m_Rooms;

	/// <summary>
	/// True while a chapter scroll tween runs; ChangeChapter ignores calls until its completion
	/// callback clears this.
	/// </summary>
	private bool isChangingChapter;

	public AudioSource m_MoveLevelAudio;
	public AudioClip m_MoveToLeftAudioClip;
	public AudioClip m_MoveToRightAudioClip;

	public RectTransform m_WayPoint;
	public Image m_WayPointImg;
	public ScrollRect m_ChapterScrollRect;

	public Material DiaMat;
	/// <summary>
	/// One colour per chapter, indexed by chapter index minus one, so it needs an entry for each
	/// index from 1 to 10.
	/// </summary>
	public Color[] MatColor ;

	private Coroutine m_ShowLockedTip;
	private int m_LockedTipIndex;


	public Image m_ChineseUnselected;
	public Image m_EnglishUnselected;

	public AudioSource m_ToRoomAudio;

	public Image m_ControllImg;
	public AudioSource m_BackgroundMusic;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}


	private void Start()
	{
		// The gem material is looked up by object name here, replacing whatever DiaMat held from
		// the inspector.
		DiaMat = GameObject.Find("gemstone").GetComponent<MeshRenderer>().material;
		csGameSettings.m_CurrentGameState = GameState.MainMenu;
		InitLanguage();
		InitRoomData();

		csGameSettings.m_CurrentSelectChapterIndex = csUserData.GetLastIntoLevel();
		// The waypoint x is -146.5 plus 33 per chapter, so chapter 4 gives -146.5 + 99 = -47.5.
		// The scroll position maps chapters 1 to 10 onto 0 to 1, so chapter 4 gives 3/9 ≈ 0.33.
		m_WayPoint.anchoredPosition3D = new Vector3(-146.5f, 6, 0) + Vector3.right * 33f * (csGameSettings.m_CurrentSelectChapterIndex - 1);
		m_ChapterScrollRect.horizontalNormalizedPosition = (csGameSettings.m_CurrentSelectChapterIndex - 1) / 9f;

		DiaMat.SetColor("_MainColor", MatColor[csGameSettings.m_CurrentSelectChapterIndex - 1]);


		csFadeManager.Instance.FadeIn(1, null);
		//Logo mode is not first
		if (csGameSettings.m_LogoState == 1)
		{
			m_Logo.enabled = false;
			m_Center.enabled = false;

			m_Logo.transform.position = m_LogoPosNotFirst;
			m_Center.transform.position = m_CenterPosNotFirst;
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		// While a fade-out runs or a fade-in is pending, loading is set and no input reaches the
		// menu.
		if (csGameSettings.m_IsLoading)
		{
			return;
		}

		OVRInput.Update();

		m_ControllImg.enabled = OVRInput.m_GamepadConnected;

		//press start to move logo & center 
		if (csGameSettings.m_LogoState == -1)
		{
			// A tap moves to state 0, in which this method handles no input until MoveModels
			// finishes.
			if (csInputBase.Instance.SingleTap || Input.GetKeyDown(KeyCode.JoystickButton0))
			{
				csGameSettings.m_LogoState = 0;
				m_TipsTextMesh.SetActive(false);
				StartCoroutine(MoveModels());
			}
		}
		else if (csGameSettings.m_LogoState == 1)
		{
			if (csInputBase.Instance.LeftSwipe || Input.GetKeyDown(KeyCode.JoystickButton4))
			{
				ChangeChapter(true);
			}
			else if (csInputBase.Instance.RightSwipe || Input.GetKeyDown(KeyCode.JoystickButton5))
			{
				ChangeChapter(false);
			}
			else if (csInputBase.Instance.SingleTap || Input.GetKeyDown(KeyCode.JoystickButton0))
			{
				// Names containing "Room" are checked before the arrow and language names, and the
				// empty name left after pointer exit matches none of them.
				if (csGameSettings.m_CurrentMainMenuBtnName.Contains("Room"))
				{
					ClickRoom(csGameSettings.m_CurrentMainMenuBtnName);
				}
				#region control Arrow and Language
				else if( csGameSettings.m_CurrentMainMenuBtnName == "Arrow LeftBtn" )
				{
					ChangeChapter(true);
				}
				else if( csGameSettings.m_CurrentMainMenuBtnName == "Arrow RightBtn" )
				{
					ChangeChapter(false);
				}
				else if(csGameSettings.m_CurrentMainMenuBtnName == "zh-cn")
				{
					csUserData.SetUserLanguage(LanguageType.Chinese);
					InitLanguage();
					InitRoomData();
				}
				else if(csGameSettings.m_CurrentMainMenuBtnName == "en-us")
				{
					csUserData.SetUserLanguage(LanguageType.English);
					InitLanguage();
					InitRoomData();
				}
				#endregion
			}
			else if (csInputBase.Instance.ShortBack || Input.GetKeyDown( KeyCode.JoystickButton1) )
			{
				OVRManager.PlatformUIConfirmQuit();
			}
			#region Controll Walk
			else if ( Input.GetAxis("Horizontal") > 0 && m_ControllerReset)
			{
				// Each stick push fires only once: this clears m_ControllerReset, which is set
				// again only after the axis returns inside the dead zone. Holding 0.8 changes one
				// chapter, and dropping to 0.3 re-arms it.
				m_ControllerReset = false;
				ChangeChapter(true);
			}
			else if ( Input.GetAxis("Horizontal") < 0 && m_ControllerReset)
			{
				m_ControllerReset = false;
				ChangeChapter(false);
			}
			else if ( Mathf.Abs(Input.GetAxis("Horizontal")) < m_DeadZone && !m_ControllerReset)
			{
				m_ControllerReset = true;
			}
			#endregion
		}	
	}

	private IEnumerator MoveModels()
	{
		// The center starts half a second after the logo, and five seconds later the state becomes
		// 1 and chapter input begins.
		m_Logo.SetBool("LogoMove", true);
		yield return new WaitForSeconds(0.5f);
		m_Center.SetBool("CenterMove", true);
		yield return new WaitForSeconds(5f);
		//move finished
		csGameSettings.m_LogoState = 1;
	}

	public void ShowCursorCenterPoint()
	{
		if (!m_CursorCenterPoint.enabled)
		{
			m_CursorCenterPoint.enabled = true;
		}
	}

	public void HideCursorCenterPoint()
	{
		if (m_CursorCenterPoint.enabled)
		{
			m_CursorCenterPoint.enabled = false;
		}
	}

	private void InitRoomData()
	{
		for (int i = 0; i < m_Rooms.Length; i++)
		{
			// Array slot i reads saved data under "Room" plus i+1, so m_Rooms[0] uses "Room1".
			bool locked = csUserData.LevelLocked("Room" + (i + 1));
			int score = csUserData.GetThisLevelScore("Room" + (i + 1));
			int rating = csUserData.GetThisLevelRating("Room" + (i + 1));

			m_Rooms[i].InitData(locked,score,rating);
		}
	}

	private bool m_ControllerReset = true;
	private float m_DeadZone = 0.5f;
	public void ChangeChapter(bool left)
	{
		if (isChangingChapter == true)
			return;

		if(left)
		{
			// The index changes before the range check. Outside 1 to 10 it is put back and the
			// method returns without sound, tween or lock.
			csGameSettings.m_CurrentSelectChapterIndex++;
		}
		else
		{
			csGameSettings.m_CurrentSelectChapterIndex--;
		}

		float targetpos = 0;
		if (csGameSettings.m_CurrentSelectChapterIndex > 10)
		{
			csGameSettings.m_CurrentSelectChapterIndex = 10;
			return;
		}
		else if (csGameSettings.m_CurrentSelectChapterIndex < 1)
		{
			csGameSettings.m_CurrentSelectChapterIndex = 1;
			return;
		}

		isChangingChapter = true;
		targetpos = (csGameSettings.m_CurrentSelectChapterIndex - 1) / 9f;

		m_MoveLevelAudio.clip = left ? m_MoveToLeftAudioClip : m_MoveToRightAudioClip;

		m_MoveLevelAudio.Play();
		// The waypoint stays hidden during the 0.3 second tween. The completion callback shows it
		// at its new x, snaps the scroll to the exact target and recolours the gem.
		m_WayPointImg.enabled = false;

		m_ChapterScrollRect.DOHorizontalNormalizedPos(targetpos, 0.3f,false).OnComplete(() =>
			{
				m_WayPointImg.enabled = true;
				m_WayPoint.anchoredPosition3D = new Vector3(-146.5f, 6, 0) + Vector3.right * 33f * (csGameSettings.m_CurrentSelectChapterIndex - 1);
				m_ChapterScrollRect.horizontalNormalizedPosition = targetpos;
				DiaMat.SetColor("_MainColor", MatColor[csGameSettings.m_CurrentSelectChapterIndex - 1]);
				isChangingChapter = false;
			});
	}



	private  void ClickRoom(string name)
	{
		// A name such as "Room3" gives index 2 into m_Rooms, while the scene loaded later is the
		// name itself.
		int index = int.Parse(name.Replace("Room", string.Empty))-1;
		if (m_Rooms[index].m_Locked)
		{
			// A new locked tap hides the earlier tip and restarts the three-second timer rather
			// than letting an older one hide the tip early.
			if (m_ShowLockedTip != null)
			{
				StopCoroutine(m_ShowLockedTip);
				m_Rooms[m_LockedTipIndex].m_UnlockTip.alpha = 0;
			}
			m_LockedTipIndex = index;
			m_Rooms[index].m_UnlockTip.alpha = 1;
			m_ShowLockedTip = StartCoroutine(HideUnlockTip(index));
		}
		else
		{
			m_ToRoomAudio.Play();
			csUserData.SetLastIntoLevel(int.Parse(name.Replace("Room", string.Empty)));
			m_BackgroundMusic.DOFade(0, 1);
			// The scene changes only inside this callback, which runs only if FadeOut finds a
			// completed fade-in. Start later reads the saved room number back as the selected
			// chapter index.
			csFadeManager.Instance.FadeOut(1, () =>
					{
						csGameSettings.m_CurrentGameState = GameState.InGame;
						SceneManager.LoadScene(name);
			});
		}
	}

	private IEnumerator HideUnlockTip(int index)
	{
		yield return new WaitForSeconds(3);
		m_Rooms[index].m_UnlockTip.alpha = 0;
	}

	private void InitLanguage()
	{
		// Only Chinese and English change the logos and selection marks, but the localization
		// manager is set to the saved language in every case.
		if (csUserData.GetUserLanguage() == LanguageType.Chinese)
		{
			m_ChineseLogo.SetActive(true);
			m_EnglishLogo.SetActive(false);
			m_ChineseUnselected.enabled = false;
			m_EnglishUnselected.enabled = true;
		}
		else if (csUserData.GetUserLanguage() == LanguageType.English)
		{
			m_ChineseLogo.SetActive(false);
			m_EnglishLogo.SetActive(true);
			m_ChineseUnselected.enabled = true;
			m_EnglishUnselected.enabled = false;
		}
		xmLocalizationManager.Instance.SetLanguage(csUserData.GetUserLanguage());
	}
}
