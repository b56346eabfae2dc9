/*
 * Keeps one persistent component that opens and closes TalkingDataGA sessions as the app gains
 * focus, loses it or quits. It sets the analytics account from the device identifier and reports
 * level begin, completion and failure as missions. The static accessor builds a host object on
 * demand. Awake keeps the first instance alive across scene loads and destroys any later ones.
 */
using UnityEngine;

/// <summary>
/// 可以进行DontDestroy
/// </summary>
public class GAUtils : MonoBehaviour
{
    private static GAUtils instance;
    /// <summary>
    /// A component created here has no inspector-set m_AppID or m_ChannelID when its Awake starts
    /// the session.
    /// </summary>
    public static GAUtils m_Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject temp = new GameObject("GAUtils");
                instance = temp.AddComponent<GAUtils>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public static GameObject m_thisG;

    public string m_AppID;
    public string m_ChannelID;
    //当加载器的时候
    void Awake()
    {
        // Destroy is deferred to the end of the frame, so a duplicate still starts a session and
        // sets the account before it goes.
        if (instance == null)
        {
            instance = this;
        }
        if (null == m_thisG)
        {
            m_thisG = gameObject;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        TalkingDataGA.OnStart(m_AppID, m_ChannelID);
        TDGAAccount.SetAccount("User_" + SystemInfo.deviceUniqueIdentifier);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            TalkingDataGA.OnStart(m_AppID, m_ChannelID);
        }
        else
        {
            TalkingDataGA.OnEnd();
        }
    }

    void OnApplicationQuit()
    {
        TalkingDataGA.OnEnd();
    }

    public void BeginLevel(string levelname)
    {
        TDGAMission.OnBegin(levelname);
    }

    public void CompleteLevel(string levelname)
    {
        TDGAMission.OnCompleted(levelname);
    }

    public void UnCompleteLevel(string levelname)
    {
        TDGAMission.OnFailed(levelname, string.Empty);
    }
}
