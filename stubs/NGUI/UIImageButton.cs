// Stand-in for NGUI's UIImageButton (headless; see README): a button that swaps its target sprite by state.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	private bool mHovered;
	private bool mPressed;

	void OnHover(bool isOver)
	{
		mHovered = isOver;
	}

	void OnPress(bool pressed)
	{
		mPressed = pressed;
	}

	// The target shows the sprite of the button's state: pressed, hovered, else normal.
	void Update()
	{
		if (target == null)
		{
			return;
		}
		target.spriteName = mPressed ? pressedSprite : (mHovered ? hoverSprite : normalSprite);
	}
}
