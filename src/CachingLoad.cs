/*
 * Downloads an asset bundle, reusing the cached copy when the version matches, and instantiates
 * one asset from it: the main asset when AssetName is empty, else the named one. A download error
 * is thrown as an exception.
 */
using UnityEngine;
using System.Collections;

// Loads a file from server, caching it for future use.

public class CachingLoad : MonoBehaviour
{

    public string BundleURL;
    public string AssetName;

    public int version;


    IEnumerator Start()
    {
        using (WWW www = WWW.LoadFromCacheOrDownload(BundleURL, version))
        {
            yield return www;
            if (www.error != null)
                throw new System.Exception("WWW download had an error:" + www.error);
            AssetBundle bundle = www.assetBundle;
            if (AssetName == string.Empty)
                Instantiate(bundle.mainAsset);
            else
                Instantiate(bundle.Load(AssetName));

        }


    }

}
