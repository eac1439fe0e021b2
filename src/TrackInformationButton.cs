/*
 * Carries a track ID and sprite name as public fields; Awake does nothing.
 */
using UnityEngine;

public class TrackInformationButton : MonoBehaviour {

	public int TrackID;
	public string TrackSpriteName;

	private UIFilledSprite _buttonSprite;

	// Use this for initialization
	void Awake () {

	}
	
}
