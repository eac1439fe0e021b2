using UnityEngine;

/// <summary>
/// Wraps an NGUI slider; the value passed in goes straight to sliderValue.
/// </summary>
public class LifeBar: MonoBehaviour 
{
	private UISlider _slider;
	public UILabel TextLabel;
	public bool DisplayLabel = true;

	private float _maxWidth;
	
	void Awake() 
	{
		_slider = GetComponent<UISlider>();
		if(_slider == null) {
			Debug.LogError("Could not find the UISlider component.");
		}
		
		// With the label hidden, the text is cleared once here and later updates skip it.
		if(!DisplayLabel && TextLabel != null)
		{
			TextLabel.text = string.Empty;
		}
		
		// Throws here if the slider component was missing, despite the logged error.
		_maxWidth = _slider.foreground.localScale.x;
	}
	
	//method that is called from outside, each time we want to update the component.
	public void UpdateDisplay(float newValue) 
	{
		_slider.sliderValue = newValue;
	}
	
	//method that is called from outside, each time we want to update the component with a text.
	public void UpdateDisplay(float newValue, string displayedText)
	{
		UpdateDisplay(newValue);
		if(DisplayLabel)
		{
			TextLabel.text = displayedText;
		}
	}
}
