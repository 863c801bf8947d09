/*
 * A lazily created singleton that holds the app's shared services: a documents path worked out in
 * the constructor, a localisation table loaded from a Resources text asset chosen by language
 * index, and a 32-slot table of custom picture file names saved in PlayerPrefs as one '|'-joined
 * string. It also reads and writes PNG files and forwards sound and loading-icon calls to the
 * GenericObjectsScript found on the "generics" object. Access goes through `instance`, whose first
 * use runs the constructor. That constructor fills the static script reference and the
 * localisation table that later calls depend on.
 */
using System;
using UnityEngine;

public class Helper
{
    private const string MAC_STRING = "/Memory HD.app/Contents/Data";
    private static Helper _instance;
    private static string[] fileArray;
    private static string m_strSourcePath = string.Empty;
    private static string m_strPersistentPath = string.Empty;
    private static string m_strDocPath;

    private static LocaObject[] m_LocaArray;

    private BUILDTYPE m_eBuildType = BUILDTYPE.PHOTO;
    private static GenericObjectsScript m_GenericObjectScript;

    private bool m_bPhotoMode;
    private static bool m_bHasSourceFolder;
    private static bool m_bHasPersistentFolder;

    private static int m_iNumCustomTexture;

    /// <summary>
    /// A second construction logs an error and returns before touching any static field, so the
    /// first instance's path, script reference and localisation stay in place.
    /// </summary>
    public Helper()
    {
        Debug.Log("start helper");
        if (_instance != null)
        {
            Debug.LogError("Cannot have two instances of Helper singleton.");
            return;
        }
        else
        {
            _instance = this;
        }
        m_GenericObjectScript = (GenericObjectsScript)GameObject.Find("generics").GetComponent(typeof(GenericObjectsScript));
        m_strDocPath = Application.dataPath;
        Debug.Log(m_strDocPath);
        // In a player build, the last two '/' segments are cut from the data path and
        // "/Documents/" is appended. For example, "/a/b/Game/Game_Data" ends up as
        // "/a/b/Documents/". In the editor, the data path ends in "Assets", and dropping those 6
        // characters leaves the project folder with its trailing '/'.
        if (!Application.isEditor)
        {
            int index = m_strDocPath.LastIndexOf('/');
            index = m_strDocPath.LastIndexOf('/', index - 1);

            m_strDocPath = m_strDocPath.Substring(0, index) + "/Documents/";

            Debug.Log(m_strDocPath);
        }
        else
        {
            m_strDocPath = m_strDocPath.Substring(0, m_strDocPath.Length - 6);
            Debug.Log(m_strDocPath);
        }
        // Loaded here so that GetLoca normally finds the table already filled. GetLoca still
        // reloads it on demand if it is null.
        LoadLoca();
    }

    /// <summary>
    /// Index 0..3 selects Classic, Kids, Travel or Photo. Any other index leaves the build type
    /// unchanged, and the default is Photo.
    /// </summary>
    public void SetEdition(int index)
    {
        switch (index)
        {
            case 0:
                m_eBuildType = BUILDTYPE.CLASSIC;
                break;
            case 1:
                m_eBuildType = BUILDTYPE.KIDS;
                break;
            case 2:
                m_eBuildType = BUILDTYPE.TRAVEL;
                break;
            case 3:
                m_eBuildType = BUILDTYPE.PHOTO;
                break;
        }
    }

    /// <summary>
    /// Read straight from PlayerPrefs with 0 as the default, independently of the file-name table
    /// below.
    /// </summary>
    public int GetNumCustomPictures()
    {
        return PlayerPrefs.GetInt("num_custom_tex", 0);
    }

    /// <summary>
    /// The table is loaded from PlayerPrefs on first use by this method or any of the slot methods
    /// below. Later calls return the same cached array, so callers' changes show up in
    /// SaveFileArray.
    /// </summary>
    public string[] GetFileArray()
    {
        if (fileArray == null)
            LoadFileArray();
        return fileArray;
    }

    public void SetFileName(string name, int index)
    {
        if (fileArray == null)
            LoadFileArray();
        // Indices outside 0..31 are ignored silently, and the change stays in memory until
        // SaveFileArray is called.
        if (index < 0 || index >= 32) return;
        fileArray[index] = name;
    }

    public string GetFileName(int index)
    {
        if (fileArray == null)
            LoadFileArray();

        if (index >= 0 && index < 32)
            return fileArray[index];
        return string.Empty;
    }

    /// <summary>
    /// Counts slots holding the marker "none" from index `from` up to 31. For example, from = 30
    /// with slot 30 empty and slot 31 used gives 1. `from` must not be negative, and the table is
    /// expected to hold 32 entries.
    /// </summary>
    public int GetFreePhotoSlots(int from)
    {
        if (fileArray == null)
            LoadFileArray();

        int freeSlots = 0;
        for (int i = from; i < 32; i++)
        {
            if (fileArray[i] == "none")
            {
                freeSlots++;
            }
        }
        return freeSlots;
    }

    /// <summary>
    /// Returns the lowest empty slot, or -1 when all 32 slots are taken.
    /// </summary>
    public int GetFirstFreePhotoSlot()
    {
        if (fileArray == null)
            LoadFileArray();

        for (int i = 0; i < 32; i++)
        {
            if (fileArray[i] == "none")
            {
                return i;
            }
        }
        return -1;
    }

    public void SaveFileArray()
    {
        if (fileArray == null)
        {
            Debug.Log("not loaded so no chenges --> nothing to save");
            return;
        }
        // Entries are joined with '|', so ["a.png","none"] becomes "a.png|none", which
        // LoadFileArray splits back apart. A name containing '|' would come back as two entries.
        string sums = string.Empty;
        for (int i = 0; i < fileArray.Length; i++)
        {
            if (i != 0)
            {
                sums += "|";
            }
            sums += fileArray[i];
        }
        PlayerPrefs.SetString("customFiles", sums);
    }

    public void LoadTexture(string filename, ref byte[] thebytes)
    {
        // The marker "none" means an empty slot, so nothing is read and the buffer stays as passed
        // in.
        if (filename == "none") return;
        System.IO.FileStream file = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);

        // The buffer is only replaced when it is too small, so it can be longer than the file.
        // Callers need the file's own length to know how many bytes are valid. `thebytes` must not
        // be null.
        if (thebytes.Length < file.Length)
            thebytes = new byte[file.Length];
        file.Read(thebytes, 0, (int)file.Length);
        file.Close();
    }

    /// <summary>
    /// Create truncates, so no bytes of a longer earlier file remain.
    /// </summary>
    public void SaveTexture(Texture2D tex, string filename)
    {
        byte[] bytes = tex.EncodeToPNG();
        System.IO.FileStream file = System.IO.File.Create(filename);
        file.Write(bytes, 0, bytes.Length);

        bytes = null;
        file.Close();
    }

    public string GetDocPath()
    {
        return m_strDocPath;
    }

    private void LoadFileArray()
    {
        //Check if Data exist
        if (PlayerPrefs.HasKey("customFiles"))
        {
            Debug.Log("Load fileArray");
            string sums = PlayerPrefs.GetString("customFiles");
            Debug.Log(sums);

            // The entry count follows the stored string, so the table has 32 entries only if 32
            // were saved.
            fileArray = sums.Split('|');
        }
        else
        {
            Debug.Log("Create File Array ");
            // A first run with no saved key starts with 32 slots, each marked "none" as empty.
            fileArray = new string[32];
            for (int i = 0; i < fileArray.Length; i++)
            {
                fileArray[i] = "none";
            }
        }
    }

    public string GetDirectionPostFix()
    {
        return "_h";
    }

    public void LoadLoca()
    {
        // Language index 0..4 maps to a resource named ger, eng, fra, ita or esp. Index 1 and any
        // unknown index fall back to "eng".
        string filename = "eng";
        int lang = GetLanguageIdx();
        switch (lang)
        {
            case 0:
                filename = "ger";
                break;
            case 1:
                filename = "eng";
                break;
            case 2:
                filename = "fra";
                break;
            case 3:
                filename = "ita";
                break;
            case 4:
                filename = "esp";
                break;
            default:
                break;
        }
        TextAsset tA = Resources.Load(filename) as TextAsset;
        string[] lines = tA.text.Split('\n');
        m_LocaArray = new LocaObject[lines.Length];
        int index = 0;
        foreach (string s in lines)
        {
            // Each line must contain '='. The part before it is the tag, and only the part between
            // the first and a second '=' is kept as text. Literal backslash-n pairs in the text
            // become real line breaks.
            string[] nLine = s.Split('=');
            m_LocaArray[index++] = new LocaObject(nLine[0], nLine[1].Replace("\\n", "\n"));
        }
    }

    /// <summary>
    /// Returns 0 German, 1 English, 2 French, 3 Italian or 4 Spanish. The first call works this out
    /// and stores it under the PlayerPrefs key "lang", and every later call just reads that key
    /// back.
    /// </summary>
    public static int GetLanguageIdx()
    {
        int ret = 1;
        if (!PlayerPrefs.HasKey("lang"))
        {
            // On Windows, a "lang" value in a registry subkey under HKEY_LOCAL_MACHINE\SOFTWARE
            // takes priority. Without that key or value, the system language decides.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                Debug.Log("Get RegKey");
                Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE");
                if (rKey != null)
                {
                    rKey = rKey.OpenSubKey("Garroza Digital");
                    if (rKey != null)
                    {
                        rKey = rKey.OpenSubKey("memory");
                    }
                }

                if (rKey == null)
                {
                    //no reg key found
                    Debug.Log("Reg KeyWas null");
                    //Language is determinded by system language
                    if (Application.systemLanguage == SystemLanguage.German)
                        ret = 0;
                    else if (Application.systemLanguage == SystemLanguage.French)
                        ret = 2;
                    else if (Application.systemLanguage == SystemLanguage.Spanish)
                        ret = 4;
                    else if (Application.systemLanguage == SystemLanguage.Italian)
                        ret = 3;
                    else
                        ret = 1;

                    Debug.Log("System Language is " + ret);
                }
                else
                {
                    //reg Key found
                    Debug.Log("Reg Key Found  Get Value");
                    bool hasKey = false;
                    string[] names = rKey.GetValueNames();
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (names[i] == "lang")
                        {
                            hasKey = true;
                        }
                    }
                    if (hasKey)
                    {
                        string lval = rKey.GetValue("lang").ToString();
                        // The registry value is converted without a range check. An out-of-range
                        // number is still saved, and LoadLoca then falls back to "eng".
                        ret = Convert.ToInt32(lval);

                        Debug.Log("Value is " + lval);
                        rKey.Close();
                    }
                    else
                    {
                        Debug.Log("No Value use System language");
                        //Language is determinded by system language
                        if (Application.systemLanguage == SystemLanguage.German)
                            ret = 0;
                        else if (Application.systemLanguage == SystemLanguage.French)
                            ret = 2;
                        else if (Application.systemLanguage == SystemLanguage.Spanish)
                            ret = 4;
                        else if (Application.systemLanguage == SystemLanguage.Italian)
                            ret = 3;
                        else
                            ret = 1;

                        Debug.Log("Sys LAnguage is " + ret);
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                if (Application.systemLanguage == SystemLanguage.German)
                    ret = 0;
                else if (Application.systemLanguage == SystemLanguage.French)
                    ret = 2;
                else if (Application.systemLanguage == SystemLanguage.Spanish)
                    ret = 4;
                else if (Application.systemLanguage == SystemLanguage.Italian)
                    ret = 3;
                else
                    ret = 1;
            }

            PlayerPrefs.SetInt("lang", ret);
        }
        else
        {
            ret = PlayerPrefs.GetInt("lang", 1);
        }
        return ret;
    }

    /// <summary>
    /// Linear search where the first matching tag wins. An empty tag returns null without
    /// searching, and an unknown tag logs an error and returns null.
    /// </summary>
    public string GetLoca(string tag)
    {
        if (m_LocaArray == null)
            LoadLoca();
        if (tag == string.Empty)
        {
            return null;
        }

        for (int j = 0; j < m_LocaArray.Length; j++)
        {
            if (m_LocaArray[j].Tag == tag)
            {
                return m_LocaArray[j].Text;
            }
        }

        Debug.LogError("ident " + tag + " not found");
        return null;
    }

    /// <summary>
    /// The sound and loading-icon calls below need m_GenericObjectScript, which is only set by a
    /// successful constructor run.
    /// </summary>
    public void PlaySound(int index)
    {
        m_GenericObjectScript.PlaySound(index);
    }

    public void PlayBackgroundSound(bool flag)
    {
        m_GenericObjectScript.PlayBackgroundSound(flag);
    }

    public void SetSoundVolume(float volume)
    {
        m_GenericObjectScript.SetSoundVolume(volume);
    }

    public float GetSoundVolume()
    {
        return m_GenericObjectScript.GetSoundVolume();
    }

    public void LoadingIcon(bool flag)
    {
        if (flag)
        {
            m_GenericObjectScript.StartLoadingIcon();
        }
        else
        {
            m_GenericObjectScript.StopLoadingIcon();
        }
    }

    public static Helper instance
    {
        get
        {
            if (_instance == null)
            {
                new Helper();
            }
            return _instance;
        }
    }

    public bool IsPhotoMode()
    {
        return m_eBuildType == BUILDTYPE.PHOTO;
    }

    public BUILDTYPE GetBuildType()
    {
        return m_eBuildType;
    }

    /// <summary>
    /// OSX uses the writable persistent data folder, and every other platform uses the
    /// application's data folder.
    /// </summary>
    public string GetSourceDirectory()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            return Application.persistentDataPath;
        }
        else
            return Application.dataPath;
    }

    /// <summary>
    /// Gives the same result as GetSourceDirectory on every platform. The Windows branch and the
    /// final branch both return the data folder.
    /// </summary>
    public string GetPersistentDataDirectory()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            return Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return instance.GetSourceDirectory();
        }
        else
            return instance.GetSourceDirectory();
    }
}
