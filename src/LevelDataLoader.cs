/*
 * Downloads the text at DataLocation in a start-up coroutine and prints the response once the
 * request finishes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LevelDataLoader : MonoBehaviour
{
    private string[] Data;

    public string DataLocation;


    public LevelDataLoader()
    {
    }

    public IEnumerator Start()
    {
        WWW www = new WWW(DataLocation);

        yield return www;
        print(www.text);
    }
}
