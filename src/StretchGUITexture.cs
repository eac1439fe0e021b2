/*
 * Keeps the GUITexture's pixel inset at 120% of the screen size each frame, so 1920×1080 gives
 * 2304×1296. pixelInset is written only when a compared value differs from the current one.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class StretchGUITexture : MonoBehaviour 
{

	private GUITexture gui;
	private Transform textureTransform;

	private Rect rect = new Rect(0,0,0,0);
	private Vector3 pos;

	void Start()
	{
		gui = GetComponent<GUITexture>();
		textureTransform = gui.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		rect = gui.pixelInset;
		rect.width = Screen.width * 1.2f ;
		rect.height = Screen.height * 1.2f ;

		if(rect.x != textureTransform.position.x ||
		   rect.y != textureTransform.position.y ||
		   rect.width != gui.pixelInset.width ||
		   rect.height != gui.pixelInset.height)
		{
			gui.pixelInset = rect;
		}
	}
}
