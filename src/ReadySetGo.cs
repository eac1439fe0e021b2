/*
 * Runs the countdown before a race. StartRace shows the sprite and starts the game manager's race,
 * and Invoke then chains Ready, OnYourMarks, Go and CleanUp one second apart. Each step plays a
 * sound, sets the sprite name and scales the sprite up by SCALE_CHANGE over 1.2 s. Go unfreezes
 * the player and the AI racers and starts the timer. StartGame begins this on Start if the race
 * track manager object has a ReadySetGo.
 */
using UnityEngine;

public class ReadySetGo : MonoBehaviour {
	
	/// <summary>
	/// Each step scales the sprite up by this factor and the next step divides it back out, so the
	/// sprite returns to its base size before it grows again.
	/// </summary>
	private const float SCALE_CHANGE = 1.7f;
	private GameManager GameMan;
	private UISprite stateSprite;
	
	// Use this for initialization
	void Start () {
		GameMan = GameManager.Instance;
		stateSprite = GameMan.GetReadySetGoSprite();
		stateSprite.enabled = false;
	}

	public void StartRace(){
		Ready();
		// start the race if there is a manager....
		if(GameMan){
			GameMan.StartRace();
		}
	}

	private void Ready()
	{
		StartCoroutine(SoundManager.Instance.PlayStartCooldownSoundThreaded());
		stateSprite.gameObject.GetComponent<UISprite>().enabled = true;
		iTween.ScaleTo(stateSprite.gameObject, stateSprite.gameObject.transform.localScale * SCALE_CHANGE, 1.2f);
		Invoke("OnYourMarks", 1f);
	}
	
	private void OnYourMarks()
	{
		StartCoroutine(SoundManager.Instance.PlayStartCooldownSoundThreaded());
		// The tween runs for 1.2 s but the next step comes after 1 s, so the tween is stopped
		// before the scale is divided back.
		iTween.Stop(stateSprite.gameObject);
		stateSprite.gameObject.transform.localScale /= SCALE_CHANGE;
		stateSprite.gameObject.transform.position = Vector3.zero;
		stateSprite.spriteName = "Set";
		stateSprite.MakePixelPerfect();
		iTween.ScaleTo(stateSprite.gameObject, stateSprite.gameObject.transform.localScale * SCALE_CHANGE, 1.2f);
		Invoke("Go", 1f);
	}
	
	private void Go()
	{
		StartCoroutine(SoundManager.Instance.PlayLastStartCooldownSoundThreaded());
		iTween.Stop(stateSprite.gameObject);
		stateSprite.gameObject.transform.localScale /= SCALE_CHANGE;
		stateSprite.gameObject.transform.position = Vector3.zero;
		stateSprite.spriteName = "Go";
		stateSprite.MakePixelPerfect();
		iTween.ScaleTo(stateSprite.gameObject, stateSprite.gameObject.transform.localScale * SCALE_CHANGE, 1.2f);
		StartRacers();
		if(GameMan){
			GameMan.StartTimer();
		}
		Invoke("CleanUp", 1f);
	}
	
	private void CleanUp()
	{
		iTween.Stop(stateSprite.gameObject);
		stateSprite.gameObject.transform.position = Vector3.zero;
		// Restoring the Ready name leaves the sprite set up for the next countdown.
		stateSprite.spriteName = "Ready";
		stateSprite.MakePixelPerfect();
		stateSprite.gameObject.GetComponent<UISprite>().enabled = false;
	}
	
	private void StartRacers(){
		GameObject renderer = GameObject.FindGameObjectWithTag("PlayerCar");
		renderer.GetComponent<FreezeCar>().UnFreezeComponent();
		GameObject[] racers = GameObject.FindGameObjectsWithTag("AI-Racer");
		foreach (GameObject racer in racers)
		{
			racer.GetComponent<FreezeAI>().UnFreezeComponent();
		}
	}
}
public class StartGame : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GameObject go = GameObject.Find("__RaceTrackManager");
		if(go){
			ReadySetGo onGame = go.GetComponent<ReadySetGo>();
			// it's off, so turn on...
			if(onGame){
				onGame.StartRace();
			}
		}
	}
}
