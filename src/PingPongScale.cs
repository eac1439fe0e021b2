/*
 * Starts a looping iTween scale punch of size multiplier on all axes, half a second long.
 */
using UnityEngine;

public class PingPongScale : MonoBehaviour {

	public float multiplier;

	void Start ()
	{
		iTween.PunchScale(gameObject, iTween.Hash("x", multiplier,"y", multiplier,"z", multiplier, "time", 0.5f, "loopType", "pingPong"));
	}
}
