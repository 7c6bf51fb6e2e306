/*
 * Requests a fixed file under the project's AssetBundles folder through WWW and logs either the
 * error or the resulting asset bundle. Update keeps starting that request while LoadedAssetBundle
 * is null. Otherwise it logs the download progress as a percentage.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Loader : MonoBehaviour
{
    public WWW download;
    public string url;
    public int Version;

    public AssetBundle LoadedAssetBundle;

    public Loader()
    {
        url = string.Empty;
        Version = 1;
    }

    public IEnumerator InitLoad()
    {
        Debug.Log("Downloading bundle :" + url);
        download = new WWW("file://" + Application.dataPath +
                                                       "/AssetBundles/Logo_Ball.png");
        print("file://" + Application.dataPath +
                                          "/AssetBundles/Logo_Ball.png");
        yield return download; 
        if (download.error != null)
            Debug.Log(download.error);
        else
            print(download.assetBundle);
    }

    public virtual void Update()
    {
        if (LoadedAssetBundle == null)
            StartCoroutine_Auto(InitLoad());
        else
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" Download status : ",
                                                                              (100 * download.progress)), "%"));
    }
}
