// Stand-in for NGUI's UIFilledSprite (headless; see README): a sprite drawn filled to a part 0..1.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	private float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
