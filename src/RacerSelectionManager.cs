/*
 * Lays out racer panels as a carousel along a closed five-point path, moving and scaling each with
 * iTween so the chosen one sits at the path start and the others trail behind. Start and
 * RefreshRacerList lock panels past the unlocked count, handle the last panel by the
 * KingCandyUnlocked flag, enable only the select button at FirstPanelShown and lay out from that
 * index. ChangeRacer steps the chosen index with wraparound, lays out again and enables its select
 * button only when that racer may be picked.
 */
using UnityEngine;
using System.Collections;

public class RacerSelectionManager : MonoBehaviour {
	
	public UIPanel[] RacerInformationPanels;
	public GameObject[] SelectButton;
	public GameObject PreviousButton;
	public GameObject NextButton;
	public Vector3 InactiveLeftPosition, ActivePosition, InactiveRightPosition;
	public Camera UICamera;
	/// <summary>
	/// Index the carousel starts on, clamped into the panel range before use.
	/// </summary>
	public int FirstPanelShown;

	private int _currentPanel = 0;
	private Vector3[] _carouselPath;
	Quaternion rotationCar = Quaternion.LookRotation(Vector3.back);
	
	// Use this for initialization
	void Start () {

		int racerUnlocked = GameManager.Instance.GetNumberRacerUnlocked();


		// Stops before the last panel, which the flag check below handles.
		for(int i=racerUnlocked;i<RacerInformationPanels.Length-1;i++)
		{
			RacerInformationPanels[i].GetComponent<RacerInformationPanel>().LockPanel();
			SelectButton[i].SetActiveRecursively(false);
		}

		if(!GameManager.Instance.KingCandyUnlocked)
		{
			RacerInformationPanels[RacerInformationPanels.Length-1].GetComponent<RacerInformationPanel>().LockPanel();
			SelectButton[RacerInformationPanels.Length-1].SetActiveRecursively(false);
			RacerInformationPanels[RacerInformationPanels.Length-1].GetComponent<RacerInformationPanel>().HidePanel();
		}

		for(int i=0;i<SelectButton.Length;i++)
		{
			if(i != FirstPanelShown)
			{
				SelectButton[i].active = false;
			}
		}

		//moving the panel along the path
		_carouselPath = new Vector3[5];
		// The first and last points match, so fractions 0 and 1 land on the same spot and the path
		// closes.
		_carouselPath[0] = new Vector3(0, -34.0f, -1.0f);
		_carouselPath[1] = new Vector3(150, -17.0f, -0.2f);
		_carouselPath[2] = new Vector3(0, 0, -1.0f);
		_carouselPath[3] = new Vector3(-150, -17.0f, -0.2f);
		_carouselPath[4] = new Vector3(0, -34.0f, -1.0f);


		_currentPanel = Mathf.Clamp(FirstPanelShown,0,RacerInformationPanels.Length-1);
		DisplayPanelsOnPath(_carouselPath, _currentPanel);
	}
	
	public void ChangeRacer(int direction)
	{
		SelectButton[_currentPanel].SetActiveRecursively(false);

		int previousPanelIndex = _currentPanel;
		_currentPanel += direction;

		//change the index to the right panel
		if(_currentPanel <= -1)
		{
			// Wraps both ways: stepping back from 0 goes to the last index, stepping past the end
			// returns to 0.
			_currentPanel = RacerInformationPanels.Length - 1;
		}
		else if(_currentPanel >= RacerInformationPanels.Length)
		{
			_currentPanel = 0;
		}

		DisplayPanelsOnPath(_carouselPath, _currentPanel);
		
		// Select stays off from the unlocked count upward, except index 10 while KingCandyUnlocked
		// is set.
		if((_currentPanel >= GameManager.Instance.GetNumberRacerUnlocked()) && (_currentPanel <= RacerInformationPanels.Length-1) && (!GameManager.Instance.KingCandyUnlocked || _currentPanel != 10))
		{
			SelectButton[_currentPanel].SetActiveRecursively(false);
		}else{
			SelectButton[_currentPanel].SetActiveRecursively(true);
		}
	}
	


	/// <summary>
	/// Slides one panel to ActivePosition in local space over 0.3 seconds.
	/// </summary>
	private void DisplayPanel(int index)
	{
		Hashtable ht = new Hashtable();
		ht.Add("position", ActivePosition);
		ht.Add("easetype", iTween.EaseType.easeInOutQuad);
		ht.Add("islocal", true);
		ht.Add("time", 0.3f);
		iTween.MoveTo(RacerInformationPanels[index].gameObject, ht);
	}
	
	//right if direction == 1
	//left if direction == -1
	private void DisplayPanel(int index, int direction,int previousPanelIndex)
	{
		// A positive direction sends the previous panel to InactiveLeftPosition, a negative one to
		// InactiveRightPosition, before the new panel slides in.
		Vector3 initPosition = InactiveLeftPosition;
		
		if(direction < 0)
		{
			initPosition = InactiveRightPosition;
		}


		Hashtable ht = new Hashtable();
		ht.Add("position", initPosition);
		ht.Add("easetype", iTween.EaseType.easeInOutQuad);
		ht.Add("islocal", true);
		ht.Add("time", 0.3f);
		iTween.MoveTo(RacerInformationPanels[previousPanelIndex].gameObject, ht);

		DisplayPanel(index);

	}


	private void DisplayPanel(GameObject panel,Vector3 position, float currentPercentage)
	{
		Hashtable ht = new Hashtable();
		ht.Add("position", position);
		ht.Add("easetype", iTween.EaseType.easeInOutQuad);
		ht.Add("islocal", true);
		ht.Add("time", 0.3f);
		iTween.MoveTo(panel, ht);

		// Scale is 1 minus the path fraction, mirrored to the fraction itself when that falls
		// under 0.5, so panels shrink toward the middle of the path and grow again: fractions 0,
		// 0.25, 0.5 and 0.75 give 1, 0.75, 0.5 and 0.75.
		float scale = 1-currentPercentage;
		
		if(scale < 0.5f)
		{
			scale = currentPercentage;
		}

		Hashtable ht2 = new Hashtable();
		ht2.Add("scale", new Vector3(scale,scale,1));
		ht2.Add("time", 0.3f);
		ht2.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.ScaleTo(panel, ht2);

	}

	private void DisplayPanelsOnPath(Vector3[] path, int activePanelIndex)
	{
		float size = 1.0f / RacerInformationPanels.Length;

		// The last panel joins the layout only while KingCandyUnlocked is set, so the last
		// laid-out index is Length-1, or Length-2 without the flag.
		for(int i = 0; i < RacerInformationPanels.Length-(GameManager.Instance.KingCandyUnlocked?0:1); i++)
		{
            
			//compute percentage
			float percentage = (i - activePanelIndex) * size;
            
			if(percentage  < 0)
			{
				percentage = 1 + percentage;
			}
            
            
			Vector3 newPosition = iTween.PointOnPath(path, percentage);
            
			DisplayPanel(RacerInformationPanels[i].gameObject, newPosition ,percentage);

			// Only the active panel and its direct index neighbours are shown; this comparison
			// does not wrap.
			if(i == _currentPanel-1 || i == _currentPanel || i == _currentPanel +1)
			{
				RacerInformationPanels[i].GetComponent<RacerInformationPanel>().ShowPanel();
			}
			else
			{
				RacerInformationPanels[i].GetComponent<RacerInformationPanel>().HidePanel();
			}

			// With the active panel at one end, the panel at the other end is its wraparound
			// neighbour: its tween is stopped and it is pushed one unit further along world z, and
			// the button pointing past that end is switched off after its sprite name is reset.
			if( i == 0 && _currentPanel == RacerInformationPanels.Length- (GameManager.Instance.KingCandyUnlocked?1:2))
			{
				if(NextButton.GetComponentInChildren<UISlicedSprite>())
				{
					NextButton.GetComponentInChildren<UISlicedSprite>().spriteName = "SR_BTN_Next";
				}
				NextButton.SetActiveRecursively(false);
				PreviousButton.SetActiveRecursively(true);

				iTween.Stop(RacerInformationPanels[i].gameObject);
				RacerInformationPanels[i].transform.position = new Vector3(RacerInformationPanels[i].transform.position.x,RacerInformationPanels[i].transform.position.y,RacerInformationPanels[i].transform.position.z+1);
			}else if(i == RacerInformationPanels.Length- (GameManager.Instance.KingCandyUnlocked?1:2) && _currentPanel == 0)
			{
				if(PreviousButton.GetComponentInChildren<UISlicedSprite>())
				{
					PreviousButton.GetComponentInChildren<UISlicedSprite>().spriteName = "SR_BTN_Back";
				}
				PreviousButton.SetActiveRecursively(false);
				NextButton.SetActiveRecursively(true);

				iTween.Stop(RacerInformationPanels[i].gameObject);
				RacerInformationPanels[i].transform.position = new Vector3(RacerInformationPanels[i].transform.position.x,RacerInformationPanels[i].transform.position.y,RacerInformationPanels[i].transform.position.z+1);
			}else{
				// Both buttons come back only on iterations where neither the panel nor the active
				// index is at an end.
				if(i != 0 && i != RacerInformationPanels.Length- (GameManager.Instance.KingCandyUnlocked?1:2) && _currentPanel != 0 && _currentPanel != RacerInformationPanels.Length- (GameManager.Instance.KingCandyUnlocked?1:2))
				{
					PreviousButton.SetActiveRecursively(true);
					NextButton.SetActiveRecursively(true);
				}
			}
            
		}
	}

	/// <summary>
	/// Snaps every panel before index to InactiveLeftPosition at once, as the time is zero;
	/// SendPanelsRight does the same for panels after index.
	/// </summary>
	private void SendPanelsLeft(int index)
	{
		Hashtable ht = new Hashtable();
		ht.Add("position", InactiveLeftPosition);
		ht.Add("easetype", "Ease Out Quad");
		ht.Add("islocal", true);
		ht.Add("time", 0f);
		
		for(int i=0; i<index;i++)
		{
			iTween.MoveTo(RacerInformationPanels[i].gameObject, ht);
		}
	}
	
	private void SendPanelsRight(int index)
	{
		Hashtable ht = new Hashtable();
		ht.Add("position", InactiveRightPosition);
		ht.Add("easetype", "Ease Out Quad");
		ht.Add("islocal", true);
		ht.Add("time", 0f);
		
		for(int i=index+1; i<RacerInformationPanels.Length;i++)
		{
			iTween.MoveTo(RacerInformationPanels[i].gameObject, ht);
		}
	}



	/// <summary>
	/// Unlike Start, also unlocks the first unlocked racers, shows the last panel when the flag is
	/// set, and moves the carousel back to FirstPanelShown whatever was chosen.
	/// </summary>
	public void RefreshRacerList()
	{

		int racerUnlocked = GameManager.Instance.GetNumberRacerUnlocked();

		for(int i=0;i<racerUnlocked && i<RacerInformationPanels.Length-1;i++)
		{
			RacerInformationPanels[i].GetComponent<RacerInformationPanel>().UnlockPanel();
		}

		for(int i=racerUnlocked;i<RacerInformationPanels.Length-1;i++)
		{
			RacerInformationPanels[i].GetComponent<RacerInformationPanel>().LockPanel();
			SelectButton[i].SetActiveRecursively(false);
		}

		if(!GameManager.Instance.KingCandyUnlocked)
		{
			RacerInformationPanels[RacerInformationPanels.Length-1].GetComponent<RacerInformationPanel>().LockPanel();
			SelectButton[RacerInformationPanels.Length-1].SetActiveRecursively(false);
		}else{
			RacerInformationPanels[RacerInformationPanels.Length-1].GetComponent<RacerInformationPanel>().ShowPanel();
			SelectButton[RacerInformationPanels.Length-1].SetActiveRecursively(true);
			RacerInformationPanels[RacerInformationPanels.Length-1].GetComponent<RacerInformationPanel>().UnlockPanel();
		}

		for(int i=0;i<SelectButton.Length;i++)
		{
			if(i != FirstPanelShown)
			{
				SelectButton[i].active = false;
			}else{
				SelectButton[i].active = true;
			}
		}

		//moving the panel along the path
		_carouselPath = new Vector3[5];
		_carouselPath[0] = new Vector3(0, -34.0f, -1.0f);
		_carouselPath[1] = new Vector3(150, -17.0f, -0.2f);
		_carouselPath[2] = new Vector3(0, 0, -1.0f);
		_carouselPath[3] = new Vector3(-150, -17.0f, -0.2f);
		_carouselPath[4] = new Vector3(0, -34.0f, -1.0f);
		
		_currentPanel = Mathf.Clamp(FirstPanelShown,0,RacerInformationPanels.Length-1);
		DisplayPanelsOnPath(_carouselPath, _currentPanel);
	}
	
}
