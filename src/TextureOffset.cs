/*
 * Scrolls the main texture vertically by Time.time times scrollSpeed each frame.
 */
using UnityEngine;

public class TextureOffset : MonoBehaviour {

	public float scrollSpeed = 0.5f;
	
	void Update ()
	{
		float offset = Time.time * scrollSpeed;
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, offset));
	}
}
