using UnityEngine;

/// <summary>
/// Launches a car into a glide when its front or bottom collider enters the trigger; a car that
/// already has LevelCar is left alone.
/// </summary>
public class SailCarTrigger : MonoBehaviour {
	public bool AffectAIOnly = false;

	public float TimeToSailCar = 2f;

	void OnTriggerEnter(Collider other)
	{
		if (other.name == "front" && !AffectAIOnly)
		{
			// The hit collider sits two levels below the car root that holds the driving
			// components.
			GameObject y = other.transform.parent.parent.gameObject;
			// make sure only add sailCar at AI and player is not sailing
			if (y.GetComponent<LevelCar> () == null) {
				y.AddComponent ("LevelCar");
				y.GetComponent<LevelCar> ().TimeToSail (TimeToSailCar);
				y.GetComponent<LevelCar> ().SetTargetGlide (transform);

				// Throttling must stop first so the saved max speeds come back and IsSticking is
				// not forced back on next frame.
				y.GetComponent<SpeedThrottle>().StopThrottling();
				y.GetComponent<NewDriving>().IsSticking = false;

				Debug.Log(transform.rotation);
			}
		}

		// This branch also runs when AffectAIOnly is set, and it leaves throttle and sticking
		// untouched.
		if (other.name == "ColliderBottom")
		{
			GameObject y = other.transform.parent.parent.gameObject;
			// make sure only add sailCar at AI and player is not sailing
			if (y.GetComponent<LevelCar> () == null) {
				y.AddComponent ("LevelCar");
				y.GetComponent<LevelCar> ().TimeToSail (TimeToSailCar);
				y.GetComponent<LevelCar> ().SetTargetGlide (transform);
				Debug.Log(transform.rotation);
			}


		}
	}
}
