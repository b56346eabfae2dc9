/*
 * Singleton base for input: subclasses set the protected flags each frame, and other scripts read
 * them through the getters on Instance. Reading Instance before any input object exists creates an
 * "InputManager" object that carries a csGearVRInput. Awake keeps the first instance across scene
 * loads, destroys later ones, and then calls the InitRef hook.
 */
using UnityEngine;

public class csInputBase : MonoBehaviour 
{
    public static GameObject m_ThisG;
    private static csInputBase instance;
    public static csInputBase Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject temp = new GameObject("InputManager");
                instance = temp.AddComponent<csGearVRInput>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    void Awake()
    {
        // Destroy is deferred, so a duplicate still runs InitRef before it disappears.
        if (instance == null)
        {
            instance = this;
        }
        if (null == m_ThisG)
        {
            m_ThisG = gameObject;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        InitRef();
    }

    /// <summary>
    /// Empty here; it runs at the end of Awake, where subclasses can set up references.
    /// </summary>
    protected virtual void InitRef()
    {

    }

    protected bool singletap;
    public bool SingleTap
    {
        get { return singletap; }
    }

    /// <summary>
    /// Set by csGearVRInput for one frame when a short back press is recognised.
    /// </summary>
    protected bool shortback;
    public bool ShortBack
    {
        get { return shortback; }
    }

    protected bool leftswipe;
    protected bool rightswipe;
    protected bool upswipe;
    protected bool downswipe;

    protected bool leftdrag;
    protected bool rightdrag;
    protected bool updrag;
    protected bool downdrag;

    public bool UpSwipe
    {
        get { return upswipe; }
    }

    public bool DownSwipe
    {
        get { return downswipe; }
    }

    public bool LeftSwipe
    {
        get { return leftswipe; }
    }

    public bool RightSwipe
    {
        get { return rightswipe; }
    }

    public bool LeftDrag
    {
        get { return leftdrag; }
    }

    public bool RightDrag
    {
        get { return rightdrag; }
    }

    public bool UpDrag
    {
        get { return updrag; }
    }

    public bool DownDrag
    {
        get { return downdrag; }
    }
}
