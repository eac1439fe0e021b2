/*
 * Button that sends one race command to the game manager when clicked, chosen by the inspector
 * flags. _gm is found by object name in Awake and stays null if that object is absent.
 */
using UnityEngine;


public class RaceProtoDrivers : MonoBehaviour
{
    private GameManager _gm;

    public bool PositionUp = false;
    public bool PositionDown=false;
    public bool TimerStart = false;
    public bool TimerStop=false;
    public bool LapEnd=false;
    public bool RaceStart=false;
    public bool RaceEnd =false;
    public bool Pause=false;


    // Use this for initialization
    void Awake()
    {
        GameObject go = GameObject.Find("__gameManager");
        if (go)
        {
            _gm = go.GetComponent<GameManager>();
        }
    }
	
    public void OnClick()
    {
        // Flags are checked in this order and only the first set one acts, so each click sends at
        // most one command; with none set nothing happens.
        if (PositionUp)
        {
            _gm.ChangePlayerPosition(_gm.PlayerPosition-1);
        }
        else if (PositionDown)
        {
            _gm.ChangePlayerPosition(_gm.PlayerPosition+1);
        }
        else if (TimerStart)
        {
            _gm.StartTimer();
        }
        else if (TimerStop)
        {
            _gm.EndTimer();
        }
        else if (LapEnd)
        {
            _gm.EndLap(0);
        }
        else if (RaceStart)
        {
            _gm.StartRace();
        }
        else if (RaceEnd)
        {
            _gm.EndRace();
        }
        else if (Pause)
        {
            _gm.Pause();
        }
        
    }


}
