/*
 * Lets a key press end the camera fly-by by sending STOP_CAM_FLY to the PlayMaker state machine
 * and disabling the title animation; it fires once until Activate re-arms it.
 */
using UnityEngine;

public class StopFlyOfCam : MonoBehaviour
{
    private PlayMakerFSM m_PlayMakerFSM;

	bool mActivate;
    // Use this for initialization
    void Start()
    {
        m_PlayMakerFSM = GetComponent<PlayMakerFSM>();
        
        
 
        m_PlayMakerFSM.Fsm.ShowStateLabel = false;

		mActivate=true;
    }

    // Update is called once per frame
    void Update()
    {
		// The flag clears on the key press even when no state machine is found.
		if (mActivate==true && Input.GetKeyDown(GameManager.stopCamFlyingKey))
        {
            if (m_PlayMakerFSM)
            {
                m_PlayMakerFSM.Fsm.Event("STOP_CAM_FLY");
                GameManager.Instance.RaceHUD.transform.parent.GetComponent<CheckRaceMode>().DisableTitleAnim();
                 
            }
			mActivate=false;
		}
    }


	public void Activate()
	{
		mActivate = true;

	}
    
}
