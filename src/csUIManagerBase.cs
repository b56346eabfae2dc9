/*
 * Panel switching shared by the UI managers: panels register themselves by type in Awake, the
 * manager shows one panel at a time, and only a fully open panel receives DoUpdate each frame. A
 * switch hides the current panel first and shows the new one from the hide callback.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 各类界面的管理基类
/// </summary>
public class csUIManagerBase : MonoBehaviour
{
    /// <summary>
    /// 当前的界面
    /// </summary>
    private UIPanelType m_CurrentUIPanel = UIPanelType.None;

    /// <summary>
    /// 字典，通过枚举来访问实际的Panel
    /// </summary>
    public Dictionary<UIPanelType, csUIPanelBase> m_UIPanelDicByType = new Dictionary<UIPanelType, csUIPanelBase>();

    private void Awake()
    {
        InitRef();
    }

    protected virtual void InitRef()
    {
    }

    /// <summary>
    /// 打开一个面板
    /// </summary>
    /// <param name="type"></param>
    public void OpenPanel(UIPanelType type)
    {
        if (m_CurrentUIPanel == UIPanelType.None)
        {
            m_CurrentUIPanel = type;
            // A type that was never registered throws KeyNotFoundException on lookup.
            m_UIPanelDicByType[m_CurrentUIPanel].Show();
        }
        else
        {
            // A switch requested while the current panel is opening or closing is dropped, not
            // queued.
            if (m_UIPanelDicByType[m_CurrentUIPanel].m_OpenState == 1)
            {
                m_UIPanelDicByType[m_CurrentUIPanel].Hide(() =>
                {
                    m_CurrentUIPanel = type;
                    m_UIPanelDicByType[m_CurrentUIPanel].Show();
                });
            }
        }
    }

    private void Update()
    {
        if (m_CurrentUIPanel != UIPanelType.None && m_UIPanelDicByType[m_CurrentUIPanel].m_OpenState == 1)
        {
            m_UIPanelDicByType[m_CurrentUIPanel].DoUpdate();
        }
    }
}

/// <summary>
/// UI界面的基类
/// </summary>
public class csUIPanelBase : MonoBehaviour
{
    /// <summary>
    /// 本面板的类型，用于实例化时判断在哪儿注册
    /// </summary>
    public UIPanelType m_Type;
    /// <summary>
    /// 面板的内容部分
    /// </summary>
    public GameObject m_Body;

    /// <summary>
    /// 是否处于打开状态
    /// -1关闭中 0开启中 1开启状态
    /// </summary>
    public int m_OpenState = -1;

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        InitRef();
        // Registers with the main-menu or in-game manager according to the game state at wake
        // time; a later panel of the same type replaces an earlier one.
        if (csGameSettings.m_CurrentGameState == GameState.MainMenu)
        {
            csMainMenuUIManager.Instance.m_UIPanelDicByType[m_Type] = this;
        }
        else
        {
            csInGameUIManager.Instance.m_UIPanelDicByType[m_Type] = this;
        }
    }

    /// <summary>
    /// 引用初始化，隔离方法以确保在设置字典之前先初始化引用
    /// </summary>
    protected virtual void InitRef()
    {
    }

    /// <summary>
    /// csUIManagerBase.Update calls this each frame, but only while this panel is the current one
    /// and fully open.
    /// </summary>
    public virtual void DoUpdate()
    {
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    public virtual void Show()
    {
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public virtual void Hide(TweenCallback callback)
    {
    }
}
