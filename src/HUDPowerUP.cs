/*
 * Drives the power-up icon through a timed state machine. SelectPowerUp stores the choice and
 * starts SEARCH, where the icon cycles through random sprites. After m_TimeOfSearch it moves to
 * FLASHING, with the alpha fading back and forth, then to ON, and ON returns to FLASHING after
 * m_flashReminder, repeating until UsePowerUp. USE drops back to EMPTY on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDPowerUP : MonoBehaviour 
{
	public const string TAG_POWER_UP = "PowerUps";
	/// <summary>
	/// Index of the blank sprite in m_PowerUpsName, separate from the enum's EMPTY value 0, so the
	/// list needs at least six names.
	/// </summary>
	private const int EMPTY = 5;
	public enum STATE_POWER_UP	{ EMPTY, SEARCH, FLASHING, ON, USE, MAX }
	public List<string> m_PowerUpsName;
	public float m_TimeOfFlash = 10f;
	public float m_TimeOfSearch = 10f;
	public float m_flashReminder = 12f;
	public float m_FadeSpeed = 0.3f;

	private int mPowerUpNow = EMPTY;
	private int deltaAlpha = 1;

	private float mStartTime;
	private STATE_POWER_UP mStatePowerUp;
	private float mAlpha;
	
	private UISprite mPowerUpsUI;

	void Start () 
	{
		GameObject go = GameObject.FindGameObjectWithTag(TAG_POWER_UP);
		if(go)
		{
			mPowerUpsUI = go.GetComponent<UISprite>();
		}
	}
	
	void Update () 
	{
		switch(mStatePowerUp)
		{
		case STATE_POWER_UP.SEARCH:
			float time = Time.time - mStartTime;
			// The int overload excludes its upper bound, so with six names only indices 0 to 3 are
			// drawn.
			mPowerUpsUI.spriteName = m_PowerUpsName[Random.RandomRange(0, m_PowerUpsName.Count-2)];
			mPowerUpsUI.MakePixelPerfect();
				
			if(time >= m_TimeOfSearch)
			{
				SoundManager.Instance.StopChoosingPowerUpSound();
				SetPowerUp(STATE_POWER_UP.FLASHING);
			}
			break;
		case STATE_POWER_UP.FLASHING:
			float time1 = Time.time - mStartTime;
			if(time1 >= m_TimeOfFlash)
			{
				SetPowerUp(STATE_POWER_UP.ON);
			}
			mAlpha += m_FadeSpeed * Time.deltaTime * deltaAlpha;
			
			// On overshoot the direction flips and the step is taken back, so the alpha bounces
			// between 0 and 1; starting from 1, the first step overshoots and turns downward.
			if(mAlpha < 0 || mAlpha > 1)
			{
				deltaAlpha = -deltaAlpha;
				mAlpha += m_FadeSpeed * Time.deltaTime * deltaAlpha;
			}
			mPowerUpsUI.alpha = mAlpha;
			break;
		case STATE_POWER_UP.ON:
			float time2 = Time.time - mStartTime;
			if(time2 >= m_flashReminder)
			{
				SetPowerUp(STATE_POWER_UP.FLASHING);
			}
			break;
		case STATE_POWER_UP.USE:
			SoundManager.Instance.StopChoosingPowerUpSound();
			SetPowerUp(STATE_POWER_UP.EMPTY);
			break;
		}
	}
	
	private void ConfigState()
	{
		switch(mStatePowerUp)
		{
		case STATE_POWER_UP.EMPTY:
			mPowerUpsUI.spriteName = m_PowerUpsName[EMPTY];
			mPowerUpsUI.MakePixelPerfect();
			break;
		case STATE_POWER_UP.FLASHING:
			mPowerUpsUI.spriteName = m_PowerUpsName[mPowerUpNow];
			mPowerUpsUI.MakePixelPerfect();
			break;
		case STATE_POWER_UP.ON:
			mPowerUpsUI.spriteName = m_PowerUpsName[mPowerUpNow];
			mPowerUpsUI.MakePixelPerfect();
			break;
		case STATE_POWER_UP.USE:
			mPowerUpsUI.spriteName = m_PowerUpsName[EMPTY];
			mPowerUpsUI.MakePixelPerfect();
			break;
		}
	}
	
	private void ResetTimer()
	{
		mStartTime = Time.time;
	}
	
	public void SetPowerUp(STATE_POWER_UP aStatePowerUp = STATE_POWER_UP.SEARCH)
	{
		// If Start found no sprite, the state never changes and Update keeps idling in EMPTY.
		if(mPowerUpsUI)
		{
			ResetTimer();
			mAlpha = 1f;
			mPowerUpsUI.alpha = mAlpha;
			mStatePowerUp = aStatePowerUp;
			ConfigState();
		}
	}

	public void SelectPowerUp(PowerUpNames aPowerUp)
	{
		// The PowerUpNames value doubles as the sprite index in m_PowerUpsName.
		mPowerUpNow = ((int)aPowerUp);
		StartCoroutine(SoundManager.Instance.PlayChoosingPowerUpSound());
		SetPowerUp(STATE_POWER_UP.SEARCH);
	}

	public void UsePowerUp()
	{
		SetPowerUp(STATE_POWER_UP.USE);
	}
	
	public STATE_POWER_UP GetStatePowerUp()
	{
		return mStatePowerUp;
	}
	
	void OnDestroy()
	{
		if(m_PowerUpsName != null)
		{
			m_PowerUpsName.Clear();
		}
		
		m_PowerUpsName = null;
		mPowerUpsUI = null;
	}
}
