/*
 * Downloads an asset bundle from a path without caching, once Init starts the request. LateUpdate
 * latches mReady when the download finishes; callers poll GetReady before LoadFromURL pulls a
 * named asset as a GameObject, and Dispose releases the request and unloads the bundle with its
 * loaded objects.
 */
using UnityEngine;

internal class NonCachingLoad : MonoBehaviour
{
    private AssetBundle mBundle;
    private WWW mDownload;
    private bool mReady = false;

    // Use this for initialization
    void Start()
    {

    }


    public void Init(string aPath)
    {
        
        mDownload = new WWW(aPath);
    }



    void LateUpdate()
    {
        if (mReady == false && mDownload != null && mDownload.isDone)
        {
            mReady = true;
        }
    }


    public GameObject LoadFromURL(string aNameAsset)
    {
        GameObject obg = null;
        if (mDownload != null)
        {
            // Returns null when Init was never called or no bundle could be read.
            mBundle = mDownload.assetBundle;
            if (mBundle != null)
            {
                obg = (GameObject)mBundle.Load(aNameAsset);
                
            }

            else
                Debug.Log("Couldnt load resource, mBundle is null");

        }
        

        return obg;
        
    }



    public void Dispose()
    {
        if (mDownload != null)
        {
            mDownload.Dispose();
            mDownload = null;
            if (mBundle != null)
                mBundle.Unload(true);
            mBundle = null;
        }
        mBundle = null;

    }
    
    public bool GetReady()
    {
        return mReady;
    }
}
