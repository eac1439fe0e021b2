/*
 * Drives an options menu for graphics quality, fullscreen and volume. Start loads saved choices
 * from PlayerPrefs and applies them. The quality and fullscreen handlers change the live setting
 * and save it straight away. applyValue then keeps those changes as the new defaults, while
 * resetValue rolls back to the defaults. Volume goes to SoundManager and to the OptionPanel on the
 * same object.
 */
using UnityEngine;

public class MenuOptions : MonoBehaviour {

	public UICheckbox[] QualityCheckBox;

	/// <summary>
	/// Checkbox index of the quality chosen now (0 low, 1 medium, 2 high); resetValue compares it
	/// with defaultQuality.
	/// </summary>
	private int qualitySetting;

	public int defaultQuality = 2;
	public float musicDefaultVolume = 1f;
	public float sfxDefaultVolume = 1f;
	public bool fullScreenDefaultValue = false;
	/// <summary>
	/// Fullscreen state chosen now, while fullScreenDefaultValue holds the last applied one.
	/// </summary>
	private bool fullscreenValue = false;

	private OptionPanel soundPanel;

	public GameObject buttonFullscreenOn;
	public string fullscreenCheckedSprite;
	public string fullscreenUncheckedSprite;

	// Use this for initialization
	void Start () {
		soundPanel = GetComponent<OptionPanel> ();

		string music = PlayerPrefs.GetString ("music");
		string sfx = PlayerPrefs.GetString ("sfx");
		string quality = PlayerPrefs.GetString ("quality");
		string fullscreen = PlayerPrefs.GetString ("fullscreen");

		//Set default quality.
		if (quality == string.Empty || quality == "2") {
			//default set to high
			defaultQuality = 2;
			// Passing false sets no quality level: it only ticks the High box if the engine is
			// already at level 4, then saves the pref.
			QualityHigh (false);
		}
		else if (quality == "0") {
			defaultQuality = 0;
			QualityLow (false);
		}
		else if (quality == "1") {
			defaultQuality = 1;
			QualityMedium (false);
		}
		qualitySetting = defaultQuality;

		// Set default fullscreen.
		if(fullscreen != string.Empty && fullscreen.ToLower() != "false") {
			fullscreenValue = fullScreenDefaultValue = true;
			FullscreenToggle (true);
		}
		// Runs even when windowed, so the button shows the loaded state.
		ToggleFullscreenButtons (fullScreenDefaultValue);

		// Set default volume.
		float musicValue, sfxValue;
		// A missing or unparsable pref keeps the default volume.
		if(float.TryParse(music, out musicValue) && musicValue != musicDefaultVolume)
			musicDefaultVolume = musicValue;

		if(float.TryParse(sfx, out sfxValue) && sfxValue != sfxDefaultVolume)
			sfxDefaultVolume = sfxValue;

		SoundManager.Instance.SetMusicVolume (musicDefaultVolume);
		SoundManager.Instance.SetSFXVolume (sfxDefaultVolume);

		soundPanel.InitMusicVolume (musicDefaultVolume);
		soundPanel.InitSFXVolume (sfxDefaultVolume);
	}

	public void QualityLow (bool isChecked) {
		if (isChecked) {
			// Checkbox indices map to engine levels 0, 2 and 4 for low, medium and high.
			QualitySettings.SetQualityLevel(0);
			RefreshCheckBox(0);
		}
		else if (QualitySettings.GetQualityLevel() == 0) {
			QualityCheckBox[0].isChecked = true;
		}
		qualitySetting = 0;
		PlayerPrefs.SetString ("quality", "0");
	}
	
	public void QualityMedium (bool isChecked) {
		if (isChecked) {
			QualitySettings.SetQualityLevel(2);
			RefreshCheckBox(1);
		}
		else if (QualitySettings.GetQualityLevel() == 2) {
			QualityCheckBox[1].isChecked = true;
		}
		qualitySetting = 1;
		PlayerPrefs.SetString ("quality", "1");
	}
	
	public void QualityHigh (bool isChecked) {
		if (isChecked) {
			QualitySettings.SetQualityLevel(4);
			RefreshCheckBox(2);
		}
		else if (QualitySettings.GetQualityLevel() == 4) {
			QualityCheckBox[2].isChecked = true;
		}
		qualitySetting = 2;
		PlayerPrefs.SetString ("quality", "2");
	}
	
	/// <summary>
	/// Makes the boxes act as a radio group, where only checkBoxOn stays ticked.
	/// </summary>
	void RefreshCheckBox (int checkBoxOn) {
		for(int i =0 ; i< QualityCheckBox.Length;i++) {
			if(i != checkBoxOn)
				QualityCheckBox[i].isChecked = false;
			else
				QualityCheckBox[i].isChecked = true;
		}
	}

	public void FullscreenToggle (bool isFullScreen) {
		// Sets a 750x500 resolution, then letterboxes every camera so the 1.5 aspect is kept.
		Screen.SetResolution (750, 500, isFullScreen);

		// Get the viewport rect
		// Calculate viewport rect
		float targetaspect = 1.5f;// designed of 750/500 = 1.5
		float windowaspect = (float)Screen.width / (float)Screen.height;
		float scaleheight = windowaspect / targetaspect;

		foreach(Camera cam in (Camera[]) FindObjectsOfType(typeof(Camera))) {
			// Window narrower than 1.5 gives full width with bars at top and bottom: 800x600 gives
			// 1.333/1.5 ≈ 0.889 height and y ≈ 0.056.
			if (scaleheight < 1.0f)  {
				Rect rect = cam.rect;

				rect.width = 1.0f;
				rect.height = scaleheight;
				rect.x = 0;
				rect.y = (1.0f - scaleheight) / 2.0f;

				cam.rect = rect;
			}
			else {
				// Window wider than 1.5 gives full height with bars at the sides: 1920x1080 gives
				// scaleheight ≈ 1.185, width ≈ 0.844 and x ≈ 0.078.
				float scalewidth = 1.0f / scaleheight;

				Rect rect = cam.rect;

				rect.width = scalewidth;
				rect.height = 1.0f;
				rect.x = (1.0f - scalewidth) / 2.0f;
				rect.y = 0;

				cam.rect = rect;
			}
		}

		ToggleFullscreenButtons (isFullScreen);
		fullscreenValue = isFullScreen;
		PlayerPrefs.SetString ("fullscreen", isFullScreen.ToString ());
	}

	/// <summary>
	/// Flips the current mode instead of taking one as an argument, then lays out the cameras and
	/// saves the pref as FullscreenToggle does.
	/// </summary>
	public void Fullscreen(){
		// The new mode is kept here: Screen.fullScreen only changes once the resolution is applied.
		bool isFullScreen = !Screen.fullScreen;
		Screen.SetResolution (750, 500, isFullScreen);

		// Get the viewport rect
		// Calculate viewport rect
		float targetaspect = 1.5f;// designed of 750/500 = 1.5
		float windowaspect = (float)Screen.width / (float)Screen.height;
		float scaleheight = windowaspect / targetaspect;
		
		foreach(Camera cam in (Camera[]) FindObjectsOfType(typeof(Camera))) {
			if (scaleheight < 1.0f)  {
				Rect rect = cam.rect;
				
				rect.width = 1.0f;
				rect.height = scaleheight;
				rect.x = 0;
				rect.y = (1.0f - scaleheight) / 2.0f;
				
				cam.rect = rect;
			}
			else {
				float scalewidth = 1.0f / scaleheight;
				
				Rect rect = cam.rect;
				
				rect.width = scalewidth;
				rect.height = 1.0f;
				rect.x = (1.0f - scalewidth) / 2.0f;
				rect.y = 0;
				
				cam.rect = rect;
			}
		}

		ToggleFullscreenButtons (isFullScreen);
		fullscreenValue = isFullScreen;
		PlayerPrefs.SetString ("fullscreen", isFullScreen.ToString());
	}

	void ToggleFullscreenButtons (bool isFullScreen) {
		if (isFullScreen) {
			// All three sprite states get the same image, so the button looks the same when
			// hovered or pressed.
			buttonFullscreenOn.GetComponent<UIImageButton> ().hoverSprite = fullscreenCheckedSprite;
			buttonFullscreenOn.GetComponent<UIImageButton> ().normalSprite = fullscreenCheckedSprite;
			buttonFullscreenOn.GetComponent<UIImageButton> ().pressedSprite = fullscreenCheckedSprite;
			buttonFullscreenOn.GetComponentInChildren<UILabel> ().text = Language.Get (Language.LanguageText.buttonOn);
		}
		else {
			buttonFullscreenOn.GetComponent<UIImageButton> ().hoverSprite = fullscreenUncheckedSprite;
			buttonFullscreenOn.GetComponent<UIImageButton> ().normalSprite = fullscreenUncheckedSprite;
			buttonFullscreenOn.GetComponent<UIImageButton> ().pressedSprite = fullscreenUncheckedSprite;
			buttonFullscreenOn.GetComponentInChildren<UILabel> ().text = Language.Get (Language.LanguageText.buttonOff);
		}
	}

	public void applyValue(){
		// Commits the pending choices as the values resetValue goes back to.
		defaultQuality = qualitySetting;
		fullScreenDefaultValue = fullscreenValue;
		soundPanel.applyVolume ();
	}

	public void resetValue(){
		if (qualitySetting != defaultQuality)
		{
			qualitySetting = defaultQuality;
			// Calling with true sets both the engine level and the checkboxes, unlike the false
			// path used in Start.
			if(defaultQuality == 0)
			{
				QualityLow(true);
			}
			else if(defaultQuality == 1)
			{
				QualityMedium(true);
			}
			else if(defaultQuality == 2)
			{
				QualityHigh(true);
			}
		}

		// Toggles only when the state differs, which avoids a needless resolution change.
		if (fullscreenValue != fullScreenDefaultValue) {
			fullscreenValue = fullScreenDefaultValue;
			FullscreenToggle(fullScreenDefaultValue);
		}

		soundPanel.resetVolume ();
	}
}
