/*
 * Plays the race-end sequence. Start caches the state machine on CameraManager, and ShowFinishGame
 * turns the fireworks on, sends "FINISHED_RACE" and activates StopFlyOfCam, logging a warning when
 * a piece is missing.
 */
using UnityEngine;

public class FinishGame : MonoBehaviour 
{
	private PlayMakerFSM m_PlayMakerFSM;

	// Use this for initialization
	void Start () 
	{
		GameObject go = GameObject.Find("CameraManager");
		if(go)
		{
			m_PlayMakerFSM = go.GetComponent<PlayMakerFSM>();
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ShowFinishGame()
	{
		if(GameObject.Find("FireworkManager"))
		{
			FireworkManager fm = (GameObject.Find("FireworkManager")).GetComponent<FireworkManager>();
			
			if(fm)
				fm.EnableBoosterEffect(true);
		}
		
		// Start must have run and found CameraManager first; otherwise the event is not sent and
		// only a warning is logged.
		if(m_PlayMakerFSM)
		{
			m_PlayMakerFSM.Fsm.Event("FINISHED_RACE");
		}
		else
			Debug.LogWarning("PlayMakerFSM is null.");
		
		// Se cambia el script que mueve la cámara
		GameObject cameraManager = GameObject.Find("CameraManager");
		StopFlyOfCam stopFlyOfCam = cameraManager ? cameraManager.GetComponent<StopFlyOfCam>() : null;
		
		if(stopFlyOfCam)
			stopFlyOfCam.Activate();
		else
			Debug.LogWarning("StopFlyOfCamera don't find");
	}
}
