using UnityEngine;

public class HasPowerUp : MonoBehaviour {
	public bool m_HasAPowerUp;
	// Use this for initialization
	void Start () {
		// Start resets the flag, so a car never begins a race holding a power-up.
		m_HasAPowerUp = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
