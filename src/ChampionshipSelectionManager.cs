/*
 * Drives the championship selection screen as a carousel, where iTween moves and scales each
 * information panel to a point on a closed five-point path based on its distance from the current
 * panel. Start picks the first panel from GameManager.ChampionshipID, locks panels whose gating
 * race is not unlocked and hides race buttons past the last unlocked championship.
 * ChangeChampionship, called by the arrow buttons, moves _currentPanel with wrap-around and
 * redraws through DisplayPanelsOnPath, which also shows or hides the arrows at the ends.
 * RefreshCurrenPanel redoes this placement and locking from current GameManager state, and
 * BackToRacer and BackToMain retarget the shared back button's event.
 */
using System.Collections;
using UnityEngine;

public class ChampionshipSelectionManager : MonoBehaviour 
{
	#region Fields
		public Camera UICamera;
		public UIPanel[] ChampionshipInformationPanels;
		public ButtonBehavior BackButton;
		public GameObject NextButton;
		public GameObject PreviousButton;
		/// <summary>
		/// Zero-based panel index; Start overwrites any inspector value with
		/// GameManager.Instance.ChampionshipID - 1.
		/// </summary>
		public int FirstPanelShown;
		public Vector3 InactiveLeftPosition;
		public Vector3 ActivePosition;
		public Vector3 InactiveRightPosition;
		public ChampionshipSelectionConfirmation[] ButtonRace;
		
		/// <summary>
		/// Zero-based index of the panel placed at the start of the path; clamping or wrap-around
		/// keeps it in 0..Length-1.
		/// </summary>
		private int _currentPanel;
		private Vector3[] _carouselPath;

		#endregion
		#region Properties

		/// <summary>
		/// Setting this only stores the index; panels do not move until DisplayPanelsOnPath runs
		/// through ChangeChampionship or RefreshCurrenPanel.
		/// </summary>
		public int CurrentPanel
		{
			get
			{ 
				return _currentPanel; 
			}
			set 
			{ 
				_currentPanel = value; 
			} 
		}
		#endregion
		#region MonoBehaviour

		void Start()
		{
			FirstPanelShown = GameManager.Instance.ChampionshipID - 1;
			int championship = GameManager.Instance.GetLastRaceUnlocked ();
			// The back button goes to the main menu unless the last unlocked race index is 0, 3, 6
			// or 9; in those cases it keeps its inspector event.
			if (championship != 0 && championship != 3 && championship != 6 && championship != 9) {
					BackButton.Event = "MainMenuClick";
			}
			// The first and last points are equal, so the path is a closed loop: a panel at 0
			// percent and one near 100 percent end up in almost the same place.
			_carouselPath = new Vector3[5];
			_carouselPath[0] = new Vector3(0f, -34f, -1f);
			_carouselPath[1] = new Vector3(150f, -17f, -0.8f);
			_carouselPath[2] = new Vector3(0f, 0f, -0.6f);
			_carouselPath[3] = new Vector3(-150f, -17f, -0.8f);
			_carouselPath[4] = new Vector3(0f, -34f, -1f);
			
			// The clamp keeps an out-of-range ChampionshipID inside the array: an ID of 0 gives
			// -1, which is clamped to 0.
			_currentPanel = Mathf.Clamp(FirstPanelShown, 0, (this.ChampionshipInformationPanels.Length - 1));
			
			this.DisplayPanelsOnPath(_carouselPath, _currentPanel);
			
			// Check if the championships are active and not show the championships not active
			if (GameManager.Instance.GetRaceUnlocked(3) == false)
			{
				// Lock the second panel
				ChampionshipInformationPanels[1].GetComponent<ChampionshipInformationPanel>().LockPanel();
			}
			// Race indexes 3, 6 and 9 gate panels 1, 2 and 3, so those three panel slots must
			// exist.
			if (GameManager.Instance.GetRaceUnlocked(6) == false)
			{
				// Lock the thrid panel
				ChampionshipInformationPanels[2].GetComponent<ChampionshipInformationPanel>().LockPanel();
			}
			if (GameManager.Instance.GetRaceUnlocked(9) == false)
			{
				// Lock the fourth panel
				ChampionshipInformationPanels[3].GetComponent<ChampionshipInformationPanel>().LockPanel();
			}

			// Show the buttons only for the unlocked championship
			for(int aux=0; aux < ButtonRace.Length; aux++)
			{
				// If GetLastChampionshipIDUnlocked returns 2, buttons 0 and 1 stay and every later
				// one is hidden; with HACK_UnlockAllTracks set, none are hidden.
				if(aux > GameManager.Instance.GetLastChampionshipIDUnlocked() - 1 && GameManager.Instance.HACK_UnlockAllTracks == false)
				{
					ButtonRace[aux].gameObject.SetActiveRecursively(false);
				}
			}

		}
		
		
		#endregion	
		#region Methods
		
		/// <summary>
		/// An index past either end is reset to the opposite end, not taken modulo: with four
		/// panels, 0 - 1 gives 3 and 3 + 1 gives 0.
		/// </summary>
		public void ChangeChampionship(int direction)
		{
			int previoustPanel = _currentPanel;
			_currentPanel += direction;
			if(_currentPanel <= -1)
			{
				_currentPanel = ChampionshipInformationPanels.Length - 1;
			}
			else if(_currentPanel >= ChampionshipInformationPanels.Length)
			{
				_currentPanel = 0;
			}
			
			DisplayPanelsOnPath(_carouselPath, _currentPanel);

			// Show the race button only when look the championship unlocked
			if(previoustPanel == GameManager.Instance.ChampionshipID-1 && GameManager.Instance.HACK_UnlockAllTracks == false)
			{
				// Leaving the panel of GameManager's current championship hides its race button
				// unless all tracks are unlocked; arriving at that panel shows the button again.
				// Other race buttons are left as they are.
				ButtonRace[previoustPanel].gameObject.SetActiveRecursively(false);
			}
			// Show the race button only when look the championship unlocked
			else if(_currentPanel == GameManager.Instance.ChampionshipID-1)
			{
				ButtonRace[_currentPanel].gameObject.SetActiveRecursively(true);
			}

		}
		
		/// <summary>
		/// Tweens one panel to ActivePosition in local space over 0.3 seconds.
		/// </summary>
		private void DisplayPanel(int index)
		{			
			Hashtable ht = new Hashtable();
			ht.Add("position",this.ActivePosition);
			ht.Add("easetype",iTween.EaseType.easeInOutQuad);
			ht.Add("islocal",true);
			ht.Add("time",0.3f);
			
			iTween.MoveTo(ChampionshipInformationPanels[index].gameObject,ht);
		}
		
		/// <summary>
		/// Sends the previous panel to the left inactive position for a non-negative direction, or
		/// to the right for a negative one, then brings index to the active position.
		/// </summary>
		private void DisplayPanel(int index, int direction, int previousPanelIndex)
		{			
			Vector3 inactiveDirection = InactiveLeftPosition;
			if(direction < 0)
			{
				inactiveDirection = InactiveRightPosition;
			}

			Hashtable ht2 = new Hashtable();
			ht2.Add("position",inactiveDirection);
			ht2.Add("easetype",iTween.EaseType.easeInOutQuad);
			ht2.Add("islocal",true);
			ht2.Add("time",0.3f);
			iTween.MoveTo(ChampionshipInformationPanels[previousPanelIndex].gameObject,ht2);
			
			DisplayPanel(index);
		}


		/// <summary>
		/// The panel's scale follows its place on the path: calculatedPercentage is 1 -
		/// currentPercentage, but below 0.5 it falls back to currentPercentage. With four panels, 0
		/// gives scale 1, 0.25 gives 0.75, 0.5 gives 0.5 and 0.75 gives 0.75, so panels the same
		/// distance away on either side match in size.
		/// </summary>
		private void DisplayPanel(GameObject panel, Vector3 position, float currentPercentage)
		{
			Hashtable ht = new Hashtable();
			ht.Add("position", position);
			ht.Add("easetype", iTween.EaseType.easeInOutQuad);
			ht.Add("islocal",true);
			ht.Add("time",0.3f);
			
			iTween.MoveTo(panel, ht);

			// Calculate the scale for the panel element
			float calculatedPercentage = 1f - currentPercentage;
			if (calculatedPercentage < 0.5f)
			{
				calculatedPercentage = currentPercentage;
			}
			
			Hashtable ht2 = new Hashtable();
			ht2.Add("scale", new Vector3(calculatedPercentage, calculatedPercentage, 1));
            ht2.Add ("time", 0.3f);
            ht2.Add ("easetype", iTween.EaseType.easeInOutQuad);
			
			iTween.ScaleTo(panel, ht2);
		}

		/// <summary>
		/// Each panel's fraction of the loop is its offset from the active panel. With four panels
		/// and active index 1, panel 1 gets 0, panel 2 gets 0.25, panel 3 gets 0.5, and panel 0
		/// gets -0.25, which wraps to 0.75.
		/// </summary>
		private void DisplayPanelsOnPath(Vector3[] path, int activePanelIndex)
		{
			float percentageForEachPanel = 1.0f / (float)this.ChampionshipInformationPanels.Length;
			float currentPercentageForPanel;
			Vector3 currentPanelLocation;

			for (int i = 0; i < this.ChampionshipInformationPanels.Length; i++)
			{
				currentPercentageForPanel = (i - activePanelIndex) * percentageForEachPanel;
				if (currentPercentageForPanel < 0)
				{
					currentPercentageForPanel = 1.0f + currentPercentageForPanel;
				}
				currentPanelLocation = iTween.PointOnPath(path, currentPercentageForPanel);

				this.DisplayPanel(this.ChampionshipInformationPanels[i].gameObject, currentPanelLocation, currentPercentageForPanel);

				// If the panels are the last then desactivate the button directions
				// FIRST PANEL
				if(i == 0 && _currentPanel == 3)
				{
					// The end checks read _currentPanel rather than activePanelIndex and assume
					// indexes 0 to 3. When panel 3 is current, the Next arrow's sprite is set to
					// SR_BTN_Next and the arrow is hidden. Panel 0's tweens, just started, are
					// stopped so it stays where it is, shifted 1 unit along world z.
					if(NextButton.GetComponentInChildren<UISlicedSprite>())
						NextButton.GetComponentInChildren<UISlicedSprite>().spriteName = "SR_BTN_Next";
					NextButton.SetActiveRecursively(false);
					iTween.Stop(ChampionshipInformationPanels[i].gameObject);
					ChampionshipInformationPanels[i].transform.position = new Vector3(ChampionshipInformationPanels[i].transform.position.x, ChampionshipInformationPanels[i].transform.position.y, ChampionshipInformationPanels[i].transform.position.z + 1);
				}
				// LAST PANEL
				else if(i == 3 && _currentPanel == 0)
				{
					// Mirror case for when panel 0 is current: the Previous arrow is hidden, and
					// panel 3 is stopped and shifted in z.
					if(PreviousButton.GetComponentInChildren<UISlicedSprite>())
						PreviousButton.GetComponentInChildren<UISlicedSprite>().spriteName = "SR_BTN_Back";
					PreviousButton.SetActiveRecursively(false);
					iTween.Stop(ChampionshipInformationPanels[i].gameObject);
					ChampionshipInformationPanels[i].transform.position = new Vector3(ChampionshipInformationPanels[i].transform.position.x, ChampionshipInformationPanels[i].transform.position.y, ChampionshipInformationPanels[i].transform.position.z + 1);
				}
				// MID CASES
				else if((i == 1 && _currentPanel == 1) || (i ==2 && _currentPanel == 2))
				{
					// Both arrows are shown again only when the current panel is 1 or 2.
					PreviousButton.SetActiveRecursively(true);
					NextButton.SetActiveRecursively(true);
				}
			}
		}
		
		/// <summary>
		/// Jumps every panel before index to InactiveLeftPosition; a time of 0 makes the move
		/// immediate.
		/// </summary>
		private void SendPanelsLeft(int index)
		{
			Hashtable ht = new Hashtable();
			ht.Add("position",this.InactiveLeftPosition);
			ht.Add("easetype","Ease Out Quad");
			ht.Add("islocal",true);
			ht.Add("time",0.0f);
			
			for(int aux = 0; aux < index; aux++)
			{
				iTween.MoveTo(ChampionshipInformationPanels[aux].gameObject,ht);
			}
		}
		
		/// <summary>
		/// Jumps every panel after index to InactiveRightPosition with the same zero-time tween.
		/// </summary>
		private void SendPanelsRight(int index)
		{
			Hashtable ht = new Hashtable();
			ht.Add("position",this.InactiveRightPosition);
			ht.Add("easetype","Ease Out Quad");
			ht.Add("islocal",true);
			ht.Add("time",0.0f);
			
			for(int aux = index+1; aux < ChampionshipInformationPanels.Length; aux++)
			{
				iTween.MoveTo(ChampionshipInformationPanels[aux].gameObject,ht);
			}
		}
		
		
		
		public void RefreshCurrenPanel()
		{
			// This reads GameManager state at call time, so calling it after the championship
			// changes re-centres the carousel on the new one.
			_currentPanel = Mathf.Clamp(GameManager.Instance.ChampionshipID - 1, 0, (this.ChampionshipInformationPanels.Length - 1));
			
			this.DisplayPanelsOnPath(_carouselPath, _currentPanel);
			
			Hashtable ht = new Hashtable();
			ht.Add("scale", new Vector3(1.2f, 1.2f, 1.2f));
            ht.Add ("time", 0.5f);
            ht.Add ("looptype", iTween.LoopType.pingPong);
			
			for(int aux=0; aux < ButtonRace.Length; aux++)
			{
				// Only the current championship's race button stays active, unless
				// HACK_UnlockAllTracks is set, in which case every button is activated.
				if(aux != GameManager.Instance.ChampionshipID-1 && GameManager.Instance.HACK_UnlockAllTracks == false)
				{
					ButtonRace[aux].gameObject.SetActiveRecursively(false);
				}
				else
				{
					ButtonRace[aux].gameObject.SetActiveRecursively(true);
				}
			}
			
			// Check if the championships are active and not show the championships not active
			ChampionshipInformationPanels[0].GetComponent<ChampionshipInformationPanel>().Init();
			
			// Panel 0 always re-runs Init; panels 1 to 3 are either locked or re-run Init, using
			// the same race-index gates as Start.
			if(GameManager.Instance.GetRaceUnlocked(3) == false)
			{
				ChampionshipInformationPanels[1].GetComponent<ChampionshipInformationPanel>().LockPanel();
			}
			else
			{
				ChampionshipInformationPanels[1].GetComponent<ChampionshipInformationPanel>().Init();
			}
			
			if(GameManager.Instance.GetRaceUnlocked(6) == false)
			{

				ChampionshipInformationPanels[2].GetComponent<ChampionshipInformationPanel>().LockPanel();
			}
			else
			{
				ChampionshipInformationPanels[2].GetComponent<ChampionshipInformationPanel>().Init();
			}
			
			if(GameManager.Instance.GetRaceUnlocked(9) == false)
			{

				ChampionshipInformationPanels[3].GetComponent<ChampionshipInformationPanel>().LockPanel();
			}
			else
			{
				ChampionshipInformationPanels[3].GetComponent<ChampionshipInformationPanel>().Init();
			}
		}

		// Sets the back button to the racer selection
		public void BackToRacer()
		{
			// ButtonBehavior sends its Event on click, so this changes where the next back-button
			// click leads.
			BackButton.Event = "ReturnRacerClick";
		}

		public void BackToMain()
		{
			BackButton.Event = "MainMenuClick";
		}
		
		#endregion
}
