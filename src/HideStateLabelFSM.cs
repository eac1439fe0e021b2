using UnityEngine;

/// <summary>
/// This Component may be removed from Game Objects on which it was placed to declutter the debug view.
/// http://hutonggames.com/playmakerforum/index.php?topic=10795.0
/// </summary>

public class HideStateLabelFSM : MonoBehaviour
{
	void Start ()
	{
		// Requires a PlayMakerFSM on this object; only the first is affected.
		this.GetComponent<PlayMakerFSM>().Fsm.ShowStateLabel = false;
	}
}
