// Stand-in for NGUI's UISlider (headless; see README): a bar whose foreground width shows a value 0..1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	// The foreground's x scale when first set is its full width (value 1).
	public Transform foreground;

	private float mValue = 1f;
	private float mFullWidth = -1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			if (foreground == null)
			{
				return;
			}
			Vector3 scale = foreground.localScale;
			if (mFullWidth < 0f)
			{
				mFullWidth = scale.x;
			}
			scale.x = mFullWidth * mValue;
			foreground.localScale = scale;
		}
	}
}
