using UnityEngine;


public class ChampionshipBestTimes : MonoBehaviour
{
	/// <summary>
	/// Must be at least 1; a value of 0 gives a negative offset.
	/// </summary>
	public int ChampionshipID;		// 1-based
	
	public UILabel Race1BestLap;
	public UILabel Race2BestLap;
	public UILabel Race3BestLap;
	public UILabel Race4BestLap;
	
	
	void Awake() 
	{
		PlayerData playerInfo = GameManager.Instance.PlayerInfo;
		// Each championship owns three consecutive BestLap slots: championship 2 reads indexes 3 to
		// 5. There is no fourth race, so its label stays empty.
		int idOffset = (ChampionshipID - 1) * 3;
		Race1BestLap.text = GameManager.TimeValueToDisplay((float)playerInfo.BestLap[idOffset]);
		Race2BestLap.text = GameManager.TimeValueToDisplay((float)playerInfo.BestLap[idOffset + 1]);
		Race3BestLap.text = GameManager.TimeValueToDisplay((float)playerInfo.BestLap[idOffset + 2]);
		Race4BestLap.text = string.Empty;
	}
}
