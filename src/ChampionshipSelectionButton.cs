/*
 * Turns a click into a one-panel step of the championship carousel: a negative Direction steps
 * back, zero or positive steps forward.
 */
using UnityEngine;

public class ChampionshipSelectionButton : MonoBehaviour
{
	#region Fields
		public ChampionshipSelectionManager SelectionManager;
		public int Direction = 1;

	#endregion
	#region Methods

	void OnClick()
	{
		int dir = 1;
		if (Direction < 0)
		{
			dir = -1;
		}

		SelectionManager.ChangeChampionship(dir);
	}
	#endregion
}
