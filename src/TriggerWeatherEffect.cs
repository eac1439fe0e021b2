using UnityEngine;

/// <summary>
/// Sets racer snow emission when the player's car enters this trigger, and turns both snow effects
/// on at start for some races.
/// </summary>
public class TriggerWeatherEffect : MonoBehaviour
{
	public string snowFXRacerName = "FX_Snow_Racer";
	public string snowFXFlyerName = "FX_Snow_Flyer";


	private ParticleSystem snowFXRacer;
	private ParticleSystem snowFXFlyer;

	
	public bool IsActivatingTrigger = false;

	// Use this for initialization
	void Start () 
	{
		// Three mount track and championship race 3. Must activate trigger snow
		if((GameManager.Instance.ChampionshipID == 4 && GameManager.Instance.ChampionshipRace == 2 && GameManager.Instance.ModeID == 1)
		   || (GameManager.Instance.TrackID == 11 && GameManager.Instance.ModeID == 2))
		{
			// Inverts the inspector value instead of setting it, so a trigger set true in the
			// scene turns snow off in these races.
			IsActivatingTrigger = !IsActivatingTrigger;
		}


		// A scene without the snow objects leaves them null; the checks below then skip them.
		GameObject snowFX = GameObject.Find(snowFXRacerName);
		if(snowFX) snowFXRacer = snowFX.GetComponent<ParticleSystem>();
		snowFX = GameObject.Find(snowFXFlyerName);
		if(snowFX) snowFXFlyer = snowFX.GetComponent<ParticleSystem>();

		// Second and Third championship race or Track 7, 8 or 9 need to start with snow
		if((GameManager.Instance.ChampionshipID == 3 && GameManager.Instance.ModeID == 1)
			|| ((GameManager.Instance.TrackID == 7 || GameManager.Instance.TrackID == 8 || GameManager.Instance.TrackID == 9) && GameManager.Instance.ModeID == 2))
		{
			// The flyer effect is only switched here, never by the trigger.
			if(snowFXFlyer != null) snowFXFlyer.enableEmission = true;
			if(snowFXRacer != null) snowFXRacer.enableEmission = true;
		}


	}

	void OnTriggerEnter(Collider coll) 
	{
		// If snow game object doesn't exist then turn off
		if(snowFXRacer == null)
			return;

		// The car collider must sit two levels below the object tagged PlayerCar; the parent
		// checks keep shallower colliders from causing a null reference.
		if((coll.transform.parent && coll.transform.parent.parent) && coll.transform.parent.parent.tag == "PlayerCar")
        {
			//if snow is enable turn off and vice verse
			if(IsActivatingTrigger) snowFXRacer.enableEmission = true;
			else snowFXRacer.enableEmission = false;
        }
	}
}
