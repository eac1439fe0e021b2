using UnityEngine;

public class ChampionshipInformationPanel : MonoBehaviour
{
	#region Fields

	public int index;
	public GameObject[] tracksButton;
	public UISprite[] backgroundHighScore;
	private bool isUnlocked;
	public UISprite lockSprite;
	public UILabel[] lblHighScore;
	public UISprite title;
	public UISprite background;
	public ChampionshipSelectionManager SelectionManager;
	#endregion
	#region MonoBehavior

	void Start()
	{
		this.Init();
	}
	#endregion
	#region Methods

	// Initializes the panel
	public void Init()
	{
		// Race index is index * tracksButton.Length + i, but the best-lap index below uses index *
		// 3, so both agree only with three track buttons.
		string bestTime = string.Empty;

		// Iterate through the track buttons
		for (int i = 0; i < tracksButton.Length; i++)
		{
			// First race is always unlocked
			if ((i == 0) && (index == 0))
			{
			}
			else
			{
				// Check if the race is unlocked to enable the button
				if (GameManager.Instance.GetRaceUnlocked((index * tracksButton.Length) + i) == false)
				{
					// Set the configuration to lock the button
					if (tracksButton[i].active == true)
					{
						// Locked tracks still shown get a fixed muted label colour; inactive
						// buttons keep theirs.
						tracksButton[i].GetComponentInChildren<UILabel>().color = new Color(0.69803f, 0.64705f, 0.29411f);
					}
					lblHighScore[i].enabled = false;
					backgroundHighScore[i].enabled = false;

					// A locked race skips the best-time fill and does not hide the lock sprite.
					continue;
				}
			}

			// Fill the best time to display
			bestTime = GameManager.TimeValueToDisplay((float)GameManager.Instance.PlayerInfo.BestLap[i + (index * 3)]);
			// 9:59 is what the 599.999 default shows as, meaning no time set yet, so it is shown
			// as dashes.
			bestTime = bestTime == "9:59" ? "--:--" : bestTime;
			lblHighScore[i].text = bestTime;
			// Any unlocked race in the panel hides the lock sprite.
			lockSprite.enabled = false;
		}
	}

	/// <summary>
	/// Greys the panel, hides its track buttons, then reruns Init; Init can still hide the lock
	/// sprite if some race in the panel is unlocked.
	/// </summary>
	public void LockPanel()
	{

        lockSprite.enabled = true;
		background.color = new Color(0.75f, 0.75f, 0.75f);
		title.color = new Color(0.75f, 0.75f, 0.75f);
		// Deactivate all the track buttons
		for (int trackButton = 0; trackButton < tracksButton.Length; trackButton++)
		{
			// Buttons are deactivated before Init, so Init leaves their label colour alone.
			tracksButton[trackButton].SetActiveRecursively(false);
		}

		this.Init();
	}
	#endregion
}
