using System.Collections;
using UnityEngine;

/// <summary>
/// Time trial track carousel: the track pages sit on a closed path around the active one and the
/// arrows wrap round at both ends.
/// </summary>
public class TrackSelectionManager : MonoBehaviour
{
	public TrackInformationPanel[] TrackInformationPanels;
	public int FirstPanelShown;

	private int _currentPanel;
	private Vector3[] _carouselPath;

	void Start()
	{
		_carouselPath = new Vector3[5];
		// The first and last points coincide so the path loops, as on the cup and racer carousels.
		_carouselPath[0] = new Vector3(0f, -34f, -1f);
		_carouselPath[1] = new Vector3(150f, -17f, -0.8f);
		_carouselPath[2] = new Vector3(0f, 0f, -0.6f);
		_carouselPath[3] = new Vector3(-150f, -17f, -0.8f);
		_carouselPath[4] = new Vector3(0f, -34f, -1f);

		_currentPanel = Mathf.Clamp(FirstPanelShown, 0, (this.TrackInformationPanels.Length - 1));

		this.DisplayPanelsOnPath(_carouselPath, _currentPanel);

		// A page whose first track is locked is greyed as a whole; the first page is always open.
		for(int i = 1; i < TrackInformationPanels.Length; i++)
		{
			if(GameManager.Instance.GetRaceUnlocked(TrackInformationPanels[i].index * TrackInformationPanels[i].tracksButton.Length) == false)
			{
				TrackInformationPanels[i].LockPanel();
			}
		}
	}

	public void ChangeTrack(int direction)
	{
		_currentPanel += direction;
		// Wraps around: moving back from 0 goes to the last page, moving past the end goes to 0.
		if(_currentPanel <= -1)
		{
			_currentPanel = TrackInformationPanels.Length - 1;
		}
		else if(_currentPanel >= TrackInformationPanels.Length)
		{
			_currentPanel = 0;
		}

		DisplayPanelsOnPath(_carouselPath, _currentPanel);
	}

	private void DisplayPanel(GameObject panel, Vector3 position, float currentPercentage)
	{
		Hashtable ht = new Hashtable();
		ht.Add("position", position);
		ht.Add("easetype", iTween.EaseType.easeInOutQuad);
		ht.Add("islocal", true);
		ht.Add("time", 0.3f);

		iTween.MoveTo(panel, ht);

		// Scale is the distance from the path ends, never below 0.5.
		float calculatedPercentage = 1f - currentPercentage;
		if(calculatedPercentage < 0.5f)
		{
			calculatedPercentage = currentPercentage;
		}

		Hashtable ht2 = new Hashtable();
		ht2.Add("scale", new Vector3(calculatedPercentage, calculatedPercentage, 1));
		ht2.Add("time", 0.3f);
		ht2.Add("easetype", iTween.EaseType.easeInOutQuad);

		iTween.ScaleTo(panel, ht2);
	}

	private void DisplayPanelsOnPath(Vector3[] path, int activePanelIndex)
	{
		// Spreads the pages evenly around the loop, the active one at 0.
		float percentageForEachPanel = 1.0f / (float)this.TrackInformationPanels.Length;
		float currentPercentageForPanel;

		for(int i = 0; i < this.TrackInformationPanels.Length; i++)
		{
			currentPercentageForPanel = (i - activePanelIndex) * percentageForEachPanel;
			if(currentPercentageForPanel < 0)
			{
				// Pages before the active one wrap to the end of the loop, e.g. -0.25 becomes 0.75.
				currentPercentageForPanel = 1.0f + currentPercentageForPanel;
			}

			this.DisplayPanel(this.TrackInformationPanels[i].gameObject, iTween.PointOnPath(path, currentPercentageForPanel), currentPercentageForPanel);
		}
	}
}
