// Stand-in for the NGUI add-on AtlasUpdater (headless; see README): puts textures into an atlas at run time.
using System.Collections.Generic;
using UnityEngine;

public static class AtlasUpdater
{
	// Adds one sprite a texture, named after the texture and sized from it; a sprite of the same
	// name is replaced. Packing options (padding, trimming, packer) only shape the atlas image,
	// which is not drawn here.
	public static void AddOrUpdate(UIAtlas atlas, List<Texture> textures, int padding, bool trimAlpha, bool unityPacking)
	{
		foreach (Texture texture in textures)
		{
			UIAtlas.Sprite sprite = atlas.GetSprite(texture.name);
			if (sprite == null)
			{
				sprite = new UIAtlas.Sprite();
				sprite.name = texture.name;
				atlas.spriteList.Add(sprite);
			}
			sprite.width = texture.width;
			sprite.height = texture.height;
		}
	}
}
