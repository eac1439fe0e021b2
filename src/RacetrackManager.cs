using UnityEngine;

public class RacetrackManager : MonoBehaviour {

	// variables
	public bool ShowGuiInfo = false;
	public Transform MonitorPoints;				// parent game object containing the race gates
	public int NumLaps;
	public bool RaceInProgress = true;
	private Racetrack TheTrack = null;
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// FindRacers looks up tagged cars only once here, so cars must already exist; cars spawned
	/// later are never tracked.
	/// </summary>
	public void Init(bool aReverse = false){
		TheTrack = new Racetrack();
		TheTrack.Initialize(NumLaps, MonitorPoints, aReverse);
		FindRacers();
	}
	
	// Update is called once per frame
	void Update () {
		// Rankings are re-sorted every frame only while the race runs. Once it ends they stay
		// frozen.
		if(TheTrack != null && RaceInProgress){
			TheTrack.CheckPositions();
		}
	}
	
	// temporary function to show debugging on screen
	void OnGUI(){
		if(ShowGuiInfo && TheTrack != null){
			//test racer 1 information
			GUI.Label(new Rect(40, 180, 175, 25), "First Place: " + TheTrack.SugarRacers[0].Identity);
			GUI.Label(new Rect(40, 205, 175, 25), "Second Place: " + TheTrack.SugarRacers[1].Identity);
			
			GameObject player = GameObject.FindGameObjectWithTag("PlayerCar");
			GUI.Label(new Rect(40, 230, 175, 25), "Lap: " + player.GetComponent<Racer>().RacerInfo.currentLap);
			
		}
	}
	

	// private functions
	private void FindRacers(){
		// find cars that are in race to determine number
		GameObject player = GameObject.FindGameObjectWithTag("PlayerCar");
		// The player is added first. AI cars without a Racer component are skipped.
		player.GetComponent<Racer>().RacerInfo = TheTrack.AddRacer(player);
		GameObject[] opponents = GameObject.FindGameObjectsWithTag("AI-Racer");
		foreach(GameObject oneCar in opponents){
			if(oneCar.GetComponent<Racer>())
				oneCar.GetComponent<Racer>().RacerInfo = TheTrack.AddRacer(oneCar);
		}		
	}
	
	// public methods
	// pass the track object to the requesters
	public Racetrack TrackData{
		get{
			return(TheTrack);
		}
	}

	
	// simple function to allow AI to find the guy in front of them
	public GameObject FindTargetAhead(int position){
		// get the guy in front of me then...
		if(position > 1){
			GameObject racer = GameObject.Find(TheTrack.SugarRacers[position - 2].Identity);
			return(FindSubCollider(racer));
		}
		else {
			GameObject racer = GameObject.Find(TheTrack.SugarRacers[TheTrack.SugarRacers.Count - 1].Identity);
			return(FindSubCollider(racer));
		}
	}
	
	public GameObject FindFirstPlaceTarget(int position){
		// Every car but the leader targets first place; the leader targets second.
		if(position > 1){
			GameObject racer = GameObject.Find(TheTrack.SugarRacers[0].Identity);
			return(FindSubCollider(racer));
		}
		else{
			GameObject racer = GameObject.Find(TheTrack.SugarRacers[1].Identity);
			return(FindSubCollider(racer));
		}
	}
	private GameObject FindSubCollider(GameObject go){
		Transform trans;
		// AI cars return ColliderBottom and others return front, the same names GateTrigger
		// accepts.
		if(go.tag == "AI-Racer"){
			trans = go.transform.FindChild("Colliders").FindChild("ColliderBottom");
		} else {
			trans = go.transform.FindChild("Colliders").FindChild("front");
		}
		return (trans.gameObject);
	}
	
}
