using UnityEngine;

public class RaceProtoController : MonoBehaviour
{

	// Update is called once per frame
	void Update ()
	{
	    // Any key at all, held or newly pressed, starts loading the post-race menu scene.
	    if ( Input.anyKey )
	    {
	        WaitForStreamingLevel.Instance.StartToLoad("02-PostRaceMenu");
	    }
	}
}
