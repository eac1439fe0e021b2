using UnityEngine;

public class Racer : MonoBehaviour {

	// Racer Data object
	private RacerData MyData;
	private GameManager gmManager;
	
	public RacerData RacerInfo // public property
    {
        get
        {
            return MyData;
        }
        set
        {
            MyData = value;
        }
    }
	
	// Use this for initialization
	void Start () {
		GameObject gme = GameObject.Find("__gameManager");
		if(gme)
		{
			gmManager = gme.GetComponent<GameManager>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// OnGUI can run several times a frame. The position is only pushed once the manager is found
	/// and RacerInfo is assigned.
	/// </summary>
	void OnGUI(){
		// update position on player if we have a game manager....
		if(gameObject.tag == "PlayerCar" && gmManager != null && MyData != null){
			gmManager.ChangePlayerPosition(MyData.PollPosition);
		}
	}
	
}
