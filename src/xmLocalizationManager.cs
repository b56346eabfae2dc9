/*
 * Loads Chinese and English string tables from Resources text assets, makes one current from the
 * saved user language, and serves strings by id. Awake fills both tables, seeds the saved language
 * from the system language when none is stored, then applies it. Strings stay empty until
 * SetLanguage points the current table at a loaded one.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public struct LocalData
{
    public string name;
    public string des;

    public LocalData(string mname, string mdes)
    {
        name = mname;
        des = mdes;
    }
}

public class xmLocalizationManager : MonoBehaviour
{
    public LanguageType m_CurrentLanguage;
    public Dictionary<string, LocalData> _ZHTextDataBase = new Dictionary<string, LocalData>();
    public Dictionary<string, LocalData> _ENTextDataBase = new Dictionary<string, LocalData>();


    public Dictionary<string, LocalData> _CurrentTextDataBase = new Dictionary<string, LocalData>();

    private static xmLocalizationManager instance;

    protected TextAsset m_asset;

    public static xmLocalizationManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The new component's Awake runs inside AddComponent, so it registers itself and
                // loads its tables before this returns.
                GameObject managerAttachedTo = new GameObject("Localization");
                instance = managerAttachedTo.AddComponent<xmLocalizationManager>();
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
        // A second manager keeps the existing instance but still loads its own tables; the
        // language below is applied to the existing instance.
        if (instance == null)
        {
            instance = this;
        }
        _ZHTextDataBase = GetAllLocalDataByName("Local_chi");
        _ENTextDataBase = GetAllLocalDataByName("Local_eng");

        // Only when the UserLanguage key is absent is a language derived from the system setting.
        if (!PlayerPrefs.HasKey("UserLanguage"))
        {
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified
                || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                csUserData.SetUserLanguage(LanguageType.Chinese);
            }
            else
            {
                csUserData.SetUserLanguage(LanguageType.English);
            }
        }
        Instance.SetLanguage(csUserData.GetUserLanguage());
    }

    Dictionary<string, LocalData> GetAllLocalDataByName(string assetName)
    {
        Dictionary<string, LocalData> db = new Dictionary<string, LocalData>();

        string filename = "Texts/" + assetName;
        string s = string.Empty;

        // The last asset is cached and reloaded only when a different name is requested.
        if (m_asset == null || !m_asset.name.Equals(assetName))
        {
            m_asset = Resources.Load(filename) as TextAsset;
        }

        if (m_asset == null)
        {
            Debug.Log("Can't find asset" + assetName);
            return db;
        }

        StringReader sr = new StringReader(m_asset.text);
        while ((s = sr.ReadLine()) != null)
        {
            // Only lines containing the character 0 are parsed; each is split on ';', part 0 is
            // the id and part 1 the name, e.g. 'x0;Hello' maps x0 to Hello. A duplicate id makes
            // Add throw.
            if (s.Contains("0"))//check if is reading an id
            {
                string[] breakdown = s.Split(';');//split the line into its parts
                string id = breakdown[0];//split data
                LocalData data = new LocalData(breakdown[1], string.Empty);
                db.Add(id, data);
            }
        }
        sr.Dispose();
        return db;
    }

    public string GetTextNameById(string id)
    {
        // Unknown ids yield an empty string rather than throwing.
        if (_CurrentTextDataBase.ContainsKey(id))
        {
            return _CurrentTextDataBase[id].name;
        }
        return string.Empty;
    }

    public void SetLanguage(LanguageType type)
    {
        m_CurrentLanguage = type;
        switch (type)
        {
            case LanguageType.Chinese:
                _CurrentTextDataBase = _ZHTextDataBase;
                break;
            case LanguageType.English:
                _CurrentTextDataBase = _ENTextDataBase;
                break;
            // Any other language falls back to the English table.
            default:
                _CurrentTextDataBase = _ENTextDataBase;
                break;
        }
    }
}
