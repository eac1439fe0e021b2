/*
 * Fills one track-selection panel. Init restyles and disables the button of each locked race and
 * hides its high score, and shows the best lap of each unlocked one. LockPanel greys the panel,
 * deactivates all its buttons and reruns Init.
 */
using UnityEngine;

public class TrackInformationPanel : MonoBehaviour {

	public int index;
	
	private bool isUnlocked;
	public GameObject[] tracksButton;
	
	public UISprite[] backgroundHighScore;
	public UISprite lockSprite;
	public UILabel[] lblHighScore;
	
	public UISprite title;
	public UISprite background;
	public UISprite backgroundDifficulty;
	
	public TrackSelectionManager SelectionManager;
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	public void Init(){
	
		string highScore = string.Empty;
		for(int i=0;i<tracksButton.Length;i++){
			// The race number is index times the button count plus i; the first race of panel 0 is
			// always treated as unlocked.
			if(!(i == 0 && index == 0)){
				if(!GameManager.Instance.GetRaceUnlocked(index * tracksButton.Length + i))
				{
					if(tracksButton[i].active)
					{
						tracksButton[i].GetComponentInChildren<UIImageButton>().normalSprite = "BUTTON_BASE_Locked";
						tracksButton[i].GetComponentInChildren<UIImageButton>().hoverSprite = "BUTTON_BASE_Locked";
						tracksButton[i].GetComponentInChildren<UIImageButton>().pressedSprite = "BUTTON_BASE_Locked";
						tracksButton[i].GetComponentInChildren<UILabel>().color = new Color(0.69803f, 0.64705f, 0.29411f, 1);
						tracksButton[i].GetComponent<BoxCollider>().enabled = false;
					}

					lblHighScore[i].enabled = false;
					backgroundHighScore[i].enabled = false;
					continue;
				}
			}


			// Best laps use a fixed stride of 3 per panel, which equals the race number only for
			// three-button panels; a time displayed as 9:59 is shown as --:--.
			highScore = GameManager.TimeValueToDisplay((float)GameManager.Instance.PlayerInfo.BestLap[i + (index * 3)]);
			highScore = highScore == "9:59" ? "--:--" : highScore;
			lblHighScore[i].text = highScore;
		
			lockSprite.enabled = false;
		
			
		}
	}
	
	public void LockPanel(){
		background.color = new Color(0.75f,0.75f,0.75f,1);
		title.color = new Color(0.75f,0.75f,0.75f,1);
			
			
		for(int i =0; i<tracksButton.Length;i++){
			tracksButton[i].SetActiveRecursively(false);
		}
		
		Init();
			
	}
}
