/*
 * Makes this object survive scene loads as soon as it wakes.
 */
using UnityEngine;

public class DontDestroyMe : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(this);
	}	
}
