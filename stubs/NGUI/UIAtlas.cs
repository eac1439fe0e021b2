// Stand-in for NGUI's UIAtlas (headless; see README): a set of named sprites with their pixel sizes.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public int width;
		public int height;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	// The sprite of that name, or null.
	public Sprite GetSprite(string name)
	{
		foreach (Sprite sprite in spriteList)
		{
			if (sprite.name == name)
			{
				return sprite;
			}
		}
		return null;
	}
}
