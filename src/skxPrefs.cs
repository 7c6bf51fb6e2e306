/*
 * Loads a text file of key/value lines at Awake, from a Resources text asset, a URL, or a path
 * under the project folder, and stores each pair in PlayerPrefs or in in-memory lists. Resource
 * text is parsed at once; web and file loads go through a WWW object that CheckIfFileDownloaded
 * polls until done before handing its text to ParseFile. For PlayerPrefs storage, unless
 * AlwaysSetData is set, a file whose version tag is not newer than the stored one is dropped
 * before anything is stored. The static lists are shared by every instance, while LocalArray sends
 * pairs to per-instance lists read through GetLocalData.
 */
using System;
using System.Collections;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class skxPrefs : MonoBehaviour
{
    public StorageType Storage = StorageType.PLAYERPREFS;
    /// <summary>
    /// "Resources" and "Web" pick those sources; any other value is a folder prefix joined directly
    /// to FileName.
    /// </summary>
    public String Location = "Resources";
    public String FileName = "File";
    public Boolean LocalArray;
    /// <summary>
    /// When set, the version check is skipped and every load overwrites the stored values.
    /// </summary>
    public Boolean AlwaysSetData;
    /// <summary>
    /// Names both the version line's key in the file and the PlayerPrefs key the version is kept
    /// under.
    /// </summary>
    public String VersionTag = "FileVersion";
    public String KeyDelimiter = "=";
    public String DataDelimiter = "\n";

    /// <summary>
    /// Data and Keys are kept in step by index and live for the whole application, gathering pairs
    /// from every instance that parses with ARRAY storage.
    /// </summary>
    [NonSerialized]
    private static System.Collections.Generic.List<String> Data = new System.Collections.Generic.List<String>();
    [NonSerialized]
    private static System.Collections.Generic.List<String> Keys = new System.Collections.Generic.List<String>();

    /// <summary>
    /// True from the start of a WWW load until the poll sees it finish.
    /// </summary>
    private Boolean isLoadingNonResouceFile;
    private WWW WWWFileLoader;

    private System.Collections.Generic.List<String> LocalData = new System.Collections.Generic.List<String>();
    private System.Collections.Generic.List<String> LocalKeys = new System.Collections.Generic.List<String>();

    public virtual void Awake()
    {
        LoadFile();
    }

    public virtual void Start()
    {
        // Runs a second poll beside the one LoadFile starts; after a Resources load there is no
        // loader, so it ends at once.
        StartCoroutine(CheckIfFileDownloaded());
    }

    /// <summary>
    /// Waits a frame at a time until the load has finished, and parses it only if it has no
    /// error. The flag is cleared first so a finished load is never parsed twice; a failed load
    /// is logged and not parsed.
    /// </summary>
    public virtual IEnumerator CheckIfFileDownloaded()
    {
        if (WWWFileLoader != null)
        {
            // If the load is already done, the loop clears the flag and ends in the same frame
            // without yielding.
            while (isLoadingNonResouceFile)
            {
                if (WWWFileLoader.isDone == true)
                {
                    isLoadingNonResouceFile = false;

                    if (WWWFileLoader.error == null)
                    {
                        ParseFile(WWWFileLoader.text);
                        StopCoroutine("CheckIfFileDownloaded");
                    }
                    else
                        Debug.LogWarning("File could not be loaded: " + WWWFileLoader.error);
                }
                else
                    yield return null;
            }
        }
    }

    /// <summary>
    /// True when no version is stored, when a stored part is blank, when the new version has more
    /// parts, or when at the first differing position the new part is larger. For a stored "1.2",
    /// "1.3" and "1.2.1" give true and "1.2" and "1.1.9" give false.
    /// </summary>
    public virtual Boolean CheckForVersion(String newVersion)
    {
        if (PlayerPrefs.HasKey(VersionTag))
        {
            String versionString = PlayerPrefs.GetString(VersionTag);

            String[] oldVersions = versionString.Split(("."[0]));
            String[] newVersions = newVersion.Split(("."[0]));

            Int32 oldVersion = 0;
            Int32 newVersionInt = 0;

            if (oldVersions.Length == 0)
                return true;
            else
            {
                for (int index = 0; (index < newVersions.Length); index = (index + 1))
                {
                    if ((index < oldVersions.Length))
                    {
                        // A stored empty string splits into one empty part, so it reaches this
                        // check and counts as no version.
                        if (((oldVersions[index] == String.Empty)
                                    || (oldVersions[index] == " ")))
                            return true;

                        oldVersion = UnityBuiltins.parseInt(oldVersions[index]);
                        newVersionInt = UnityBuiltins.parseInt(newVersions[index]);

                        if ((oldVersion < newVersionInt))
                        {
                            return true;
                        }
                        if (oldVersion > newVersionInt)
                            return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
        else
        {
            return true;
        }

        // Reached when all new parts match and there are no extra ones, so stored "1.2.3" against
        // new "1.2" gives false.
        return false;
    }

    public virtual void LoadFile()
    {
        Debug.Log(((("LoadFile " + Location) + " ") + FileName));

        if ((Location == "Resources"))
        {
            TextAsset txtFile = ((Resources.Load(FileName, typeof(TextAsset)) as TextAsset));

            ParseFile(txtFile.text);
        }
        else
        {
            if ((Location == "Web"))
            {
                isLoadingNonResouceFile = true;
                // FileName is the whole URL here.
                WWWFileLoader = new WWW(FileName);
                StartCoroutine("CheckIfFileDownloaded");
            }
            else
            {
                // Location and FileName are joined with no separator, so Location "Data/" and
                // FileName "a.txt" give dataPath/../Data/a.txt.
                String path = Application.dataPath + "/../" + Location + FileName;
                String AbsolutePath = System.IO.Path.GetFullPath(path);

                if (File.Exists(AbsolutePath))
                {
                    isLoadingNonResouceFile = true;
                    WWWFileLoader = new WWW("file://" + AbsolutePath);
                    StartCoroutine("CheckIfFileDownloaded");
                }
                else
                {
                    Debug.LogWarning("File does not exist: " + AbsolutePath);
                }
            }
        }
    }

    public virtual void ParseFile(String data)
    {
        // Only the first character of DataDelimiter splits lines, so a trailing delimiter leaves a
        // final empty line that is warned about and skipped.
        String[] lines = data.Split((DataDelimiter[0]));

        Int32 numberOfLines = lines.Length;
        Int32 lineIndex = 0;

        // Sized to the line count so each key and value keeps its line's index.
        String[] keys = new String[numberOfLines];
        String[] values = new String[numberOfLines];

        for (lineIndex=0; lineIndex < numberOfLines; (lineIndex)++)
        {
            // Exactly one key delimiter per line is accepted. "a=b=c" and blank lines are rejected
            // with a warning and leave null at their index, which the second pass skips.
            String[] currLineSplit = lines[lineIndex].Split((KeyDelimiter[0]));

            if (currLineSplit.Length == 2)
            {
                keys[lineIndex] = (currLineSplit[0]);
                values[lineIndex] = (currLineSplit[1]);

                // The check runs when the tag line is reached, but a stale version stops the parse
                // before the second pass, so no line is stored, not even ones above the tag.
                if ((((Storage == StorageType.PLAYERPREFS) && (keys[lineIndex] == VersionTag)) && (AlwaysSetData == false)))
                {
                    //Parsing file version 
                    if (CheckForVersion(values[lineIndex]) == false)
                        return;
                }
            }
            else
            {
                // The reported line number is one-based.
                Debug.LogWarning((((("Error loading data for line " + (lineIndex + 1)) + " in file ") + Location)));
            }
        }

        // The second pass writes every entry, including the version tag, so a newer version
        // replaces the stored one. The tag is stored as a string, as CheckForVersion reads it.
        for (lineIndex=0; lineIndex < numberOfLines; (lineIndex)++)
        {
            if (keys[lineIndex] == null)
                continue;
            if ((Storage == StorageType.PLAYERPREFS) && (keys[lineIndex] == VersionTag))
                PlayerPrefs.SetString(VersionTag, values[lineIndex]);
            else if (LocalArray == true)
                SetLocalData(keys[lineIndex], values[lineIndex], Storage);
            else
                SetData(keys[lineIndex], values[lineIndex], Storage);
        }
    }

    /// <summary>
    /// ARRAY appends to the static lists, so a repeated key is kept twice and GetData finds the
    /// first; PLAYERPREFS and any other value go to PlayerPrefs.
    /// </summary>
    public static void SetData(String key, String data, StorageType storage)
    {
        if (storage == StorageType.ARRAY)
        {
            Data.Add(data);
            Keys.Add(key);
        }
        else
        {
            if ((storage == StorageType.PLAYERPREFS))
            {
                SetDataToPrefs(key, data);
            }
            else
            {
                SetDataToPrefs(key, data);
            }
        }
    }

    static void SetDataToPrefs(String key, String data)
    {
        Single floatValue = 0;
        Int32 intValue = 0;

        // Whole numbers also pass the float parse, so "5" is stored with SetFloat and must be read
        // back with GetFloat; text that fails it is tried as an int, then stored as a string.
        if (Single.TryParse(data, out floatValue) == true)
        {
            PlayerPrefs.SetFloat(key, floatValue);
        }
        else
        {
            if (Int32.TryParse(data, out intValue) == true)
            {
                PlayerPrefs.SetInt(key, intValue);
            }
            else
            {
                PlayerPrefs.SetString(key, data);
            }
        }
    }

    /// <summary>
    /// Linear search over the static lists; the first matching key wins, and a missing key gives an
    /// empty string.
    /// </summary>
    public static String GetData(String key)
    {
        Int32 loopIterator = 0;

        for (loopIterator = 0; loopIterator < Keys.Count; loopIterator++)
        {
            if (key == Keys[loopIterator])
                return Data[loopIterator];
        }

        return String.Empty;
    }

    /// <summary>
    /// Indexes follow insertion order across every parse that used ARRAY storage; an index past the
    /// end gives an empty string.
    /// </summary>
    public static String GetData(Int32 index)
    {
        if (index < Data.Count)
            return Data[index];

        return String.Empty;
    }

    /// <summary>
    /// Same routing as SetData, but ARRAY pairs go to this instance's lists only.
    /// </summary>
    public virtual void SetLocalData(String key, String data, StorageType storage)
    {
        if (storage == StorageType.ARRAY)
        {
            LocalData.Add(data);
            LocalKeys.Add(key);
        }
        else
        {
            if ((storage == StorageType.PLAYERPREFS))
            {
                SetDataToPrefs(key, data);
            }
            else
            {
                SetDataToPrefs(key, data);
            }
        }
    }

    /// <summary>
    /// Searches only this instance's lists; the first match wins and a missing key gives an empty
    /// string.
    /// </summary>
    public virtual String GetLocalData(String key)
    {
        Int32 loopIterator = 0;

        for (loopIterator = 0; loopIterator < LocalKeys.Count; loopIterator++)
        {
            if (key == LocalKeys[loopIterator])
                return LocalData[loopIterator];
        }

        return String.Empty;
    }

    public virtual String GetLocalData(Int32 index)
    {
        // An index past the end gives an empty string.
        if (index < LocalData.Count)
            return LocalData[index];

        return String.Empty;
    }
}
