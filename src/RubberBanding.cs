/*
 * Adjusts an AI car's speed state to keep it within a band of gates around the player. Start finds
 * the player car and counts gates; LateUpdate keeps calling Start until both exist, then
 * CheckposAI compares lap-and-gate progress of AI and player and steps the AI between slow, normal
 * and fast.
 */
using UnityEngine;

public class RubberBanding : MonoBehaviour
{
    /// <summary>
    /// Defaults to 0, so a fast AI returns to normal only once its gate count has reached the
    /// player's.
    /// </summary>
    public  int MinGatesBehindOfPlayer;
    public int MaxGatesAheadOfPlayer = 4;
    public int MinGatesAheadOfPlayer = 1;
    public int MaxGatesBehindOfPlayer = 4;

    enum WAY
    {
        NORMAL,
        FAST,
        MAX
    };

    int mMaxGate;

	GameObject mPlayer; 
	Racer aiInfo;
    AIDriverController aiD;
    RacerData racerInfo;
    
		// Use this for initialization
		void Start () {
        mPlayer =  GameObject.FindGameObjectWithTag("PlayerCar");
	    // The count of tagged gates serves as gates per lap.
	    mMaxGate = GameObject.FindGameObjectsWithTag("Gate").Length;
        Racer racer = mPlayer ? mPlayer.GetComponent<Racer>() : null;

        if (racer)
        {
            aiInfo = GetComponent<Racer>();
            aiD = GetComponent<AIDriverController>();
            racerInfo = racer.RacerInfo;

        
        }
	}

    void LateUpdate()
    {
        if (mPlayer && mMaxGate > 0)
        {
            CheckposAI();
        }
        else
        {
            // Until the player car (and the gates) are there, Start looks them up again and
            // fills racerInfo, aiInfo and aiD once the player appears.
            Start();
        }
        
    }

   void CheckposAI()
    {
        // Progress as total gates: with 20 gates, lap 2 gate 5 gives 45.
        int playerImax =  this.mMaxGate * racerInfo.currentLap + racerInfo.currentGate;
        int aiImax = (this.mMaxGate * aiInfo.RacerInfo.currentLap + aiInfo.RacerInfo.currentGate);

	    switch (aiD.GetSpeedState())
	    {
	            case AIDriverController.SPEED_STATE.SLOW:

                  // Slow goes normal once the AI has a higher PollPosition than the player or
                  // leads by at most MinGatesAheadOfPlayer; zero progress on either side disables
                  // the gate test.
                  if (aiInfo.RacerInfo.PollPosition > racerInfo.PollPosition || (playerImax>0 && aiImax>0 && (aiImax - playerImax )<= MinGatesAheadOfPlayer))
                    aiD.SetSpeedState(AIDriverController.SPEED_STATE.NORMAL);
                  break;
            case AIDriverController.SPEED_STATE.NORMAL:

                  // Normal goes fast when the AI has the higher PollPosition and trails by at
                  // least MaxGatesBehindOfPlayer, slow when it has the lower one and leads by more
                  // than MaxGatesAheadOfPlayer; with 4, AI 45 against player 50 trails by 5, so
                  // fast.
                  if (aiInfo.RacerInfo.PollPosition > racerInfo.PollPosition && playerImax>0 && aiImax>0 && (  playerImax- aiImax ) >= MaxGatesBehindOfPlayer)
                      aiD.SetSpeedState(AIDriverController.SPEED_STATE.FAST);
                   else if (aiInfo.RacerInfo.PollPosition < racerInfo.PollPosition && playerImax>0 && aiImax>0 && (aiImax - playerImax) > MaxGatesAheadOfPlayer)
                      {
                          aiD.SetSpeedState(AIDriverController.SPEED_STATE.SLOW);
                      }
                  break;
            case AIDriverController.SPEED_STATE.FAST:

                  // Fast goes normal once the AI has the lower PollPosition or trails by at most
                  // MinGatesBehindOfPlayer.
                  if (aiInfo.RacerInfo.PollPosition < racerInfo.PollPosition || (playerImax > 0 && aiImax>0 && (playerImax - aiImax) <= MinGatesBehindOfPlayer))
                    aiD.SetSpeedState(AIDriverController.SPEED_STATE.NORMAL);
                  break;
			
	    }
        
		
    }

    void OnDestroy()
    {

    }
}
