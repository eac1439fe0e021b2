// Stand-in for NGUI's UISprite (headless; see README): a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	// Sets the widget's scale to the sprite's size in pixels when the atlas holds the sprite.
	public void MakePixelPerfect()
	{
		if (atlas == null)
		{
			return;
		}
		UIAtlas.Sprite sprite = atlas.GetSprite(spriteName);
		if (sprite == null)
		{
			return;
		}
		transform.localScale = new Vector3(sprite.width, sprite.height, transform.localScale.z);
	}
}
