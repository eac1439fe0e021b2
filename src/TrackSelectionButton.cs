/*
 * Passes each click to TrackSelectionManager as a step of -1 for negative Direction, else +1.
 */
using UnityEngine;

public class TrackSelectionButton : MonoBehaviour {

	public TrackSelectionManager SelectionManager;

	public int Direction = 1;
	
	void OnClick()
	{
		int Direction = 1;

		if(this.Direction < 0)
		{
			Direction = -1;
		}
		
		SelectionManager.ChangeTrack(Direction);
	}
	
}
