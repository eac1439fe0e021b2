/*
 * Drives two rows of filled sprites as volume bars for music and sound effects. A click on a
 * sprite sets that channel to the sprite's index over the row's last index, applies it through
 * SoundManager and stores it as text in PlayerPrefs; the Init methods redraw a row from a given
 * value. Each channel keeps a committed default and a pending new value: applyVolume commits the
 * pending ones, and resetVolume restores any channel that changed, redrawing, reapplying and
 * rewriting it.
 */
using UnityEngine;

public class OptionPanel : MonoBehaviour {

	public UIFilledSprite[] musicSprites;
	public UIFilledSprite[] sfxSprites;

	/// <summary>
	/// Shared scratch flag for all four row loops; each of them clears it first.
	/// </summary>
	private bool foundSprite;
	private float musicDefaultValue = 1.0f;
	private float musicNewValue = 1.0f;
	private float sfxDefaultValue = 1.0f;
	private float sfxNewValue = 1.0f;

	private string defaultSpriteName = "SR_MusicFill";

	/// <summary>
	/// Sprites before the hit one get the full name. From the hit one onward, the same iteration
	/// also runs the second check, so the hit and later sprites are set empty, unless the hit is
	/// the last, which leaves the whole row full. With five sprites, hitting index 2 gives 2/4 =
	/// 0.5 and draws sprites 0 and 1 full, 2 to 4 empty.
	/// </summary>
	public void ChangeMusicVolume(UIFilledSprite hit){
		foundSprite = false;
		int j=0;
		for(int i=0;i<musicSprites.Length;i++){
			if(!foundSprite){
				if(musicSprites[i] == hit){
					if(i==0){
						musicNewValue = 0;
					} else {
						musicNewValue = i/(musicSprites.Length-1f);
					}
					SoundManager.Instance.SetMusicVolume(musicNewValue);
					j=i;
					foundSprite = true;
					PlayerPrefs.SetString("music",musicNewValue.ToString());
				} else {
					musicSprites[i].spriteName = defaultSpriteName;
				}
			} if(foundSprite){
				if(j == musicSprites.Length-1){
					musicSprites[i].spriteName = defaultSpriteName;
				} else {
					musicSprites[i].spriteName = defaultSpriteName+"_Empty";
				}
			}
		}

	}

	public void InitMusicVolume(float musicVolume){
		foundSprite = false;
		for(int i=0;i<musicSprites.Length;i++){
			if(musicVolume != 1){
				if(musicVolume == 0){
					musicSprites[i].spriteName =  defaultSpriteName+"_Empty";
				} else {
					float temp = i/(musicSprites.Length-1f);
					if(!foundSprite){
						musicSprites[i].spriteName = defaultSpriteName;
						// The match compares the text forms of both floats, so only a value that
						// prints exactly like some i/(n-1) marks where the row turns empty; with
						// no match every sprite stays full.
						if(musicVolume.ToString() == temp.ToString()){
							foundSprite = true;
						}
						musicDefaultValue = musicNewValue = musicVolume;
					}
					if(foundSprite){
						musicSprites[i].spriteName = defaultSpriteName+"_Empty";
					}
				}
			}else{
				musicSprites[i].spriteName = defaultSpriteName;
			}
		}
	}
	
	/// <summary>
	/// Effects use i/(n-1) as music does, so the top sprite gives 1; InitSFXVolume must use the
	/// same formula to find the match.
	/// </summary>
	public void ChangeSFXVolume(UIFilledSprite hit){
		foundSprite = false;
		int j=0;
		for(int i=0;i<sfxSprites.Length;i++){
			if(!foundSprite){
				if(sfxSprites[i] == hit){
					if(i==0){
						sfxNewValue = 0;
					} else {
						sfxNewValue =  (float)i/(float)(sfxSprites.Length-1);
					}

					SoundManager.Instance.SetSFXVolume(sfxNewValue);
					foundSprite = true;
					j=i;
					PlayerPrefs.SetString("sfx",sfxNewValue.ToString());

				} else {
					sfxSprites[i].spriteName = defaultSpriteName;
				}
			} if(foundSprite){
				if(j==sfxSprites.Length-1){
					sfxSprites[i].spriteName = defaultSpriteName;
				} else {
					sfxSprites[i].spriteName = defaultSpriteName+"_Empty";
				}
			}
		}
	}
	
	public void InitSFXVolume(float sfxVolume){
		foundSprite = false;
		for(int i=0;i<sfxSprites.Length;i++){
			if(sfxVolume != 1){
					if(sfxVolume == 0){
						sfxSprites[i].spriteName =  defaultSpriteName+"_Empty";
					} else {
						float temp = (float)i/(float)(sfxSprites.Length-1);
						if(!foundSprite){
							sfxSprites[i].spriteName = defaultSpriteName;
							if(sfxVolume.ToString() == temp.ToString()){
								foundSprite = true;
							}
						}
						if(foundSprite){
							sfxSprites[i].spriteName = defaultSpriteName+"_Empty";
						}
						sfxDefaultValue = sfxNewValue = sfxVolume;
					}
			}else{
				sfxSprites[i].spriteName = defaultSpriteName;
			}
		}
	}

    public void applyVolume()
	{
		musicDefaultValue = musicNewValue;
		sfxDefaultValue = sfxNewValue;
	}

    public void resetVolume()
    {
		if(musicDefaultValue != musicNewValue)
		{
			// Set before the redraw so both fields already agree whichever branch InitMusicVolume
			// takes.
			musicNewValue = musicDefaultValue;
			InitMusicVolume(musicDefaultValue);
			SoundManager.Instance.SetMusicVolume(musicDefaultValue);
            PlayerPrefs.SetString("music",musicDefaultValue.ToString());
		}

		if(sfxDefaultValue != sfxNewValue)
		{
			sfxNewValue = sfxDefaultValue;
			InitSFXVolume(sfxDefaultValue);
			SoundManager.Instance.SetSFXVolume(sfxDefaultValue);
			PlayerPrefs.SetString("sfx",sfxDefaultValue.ToString());
		}
    }
}
