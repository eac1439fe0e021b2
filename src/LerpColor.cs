/*
 * Loops a material's color back and forth between its starting color and colorToLerp through
 * iTween, each leg taking AnimationTime seconds on an ease-in curve. Update starts a leg only
 * while isLerping is false. iTween's oncomplete then calls ChangeColor on this object, which flips
 * the direction and clears isLerping so the next frame starts the opposite leg.
 */
using UnityEngine;

public class LerpColor : MonoBehaviour {
	
	public GameObject goWithMaterial;

	public Color colorToLerp;
	public float AnimationTime = 1;

	private bool lerpFrist = true;
	private bool isLerping = false;

	private Color startingColor;

	
	// Use this for initialization
	void Start () 
	{
		// Captured once at start so the return leg always goes back to the material's initial
		// color.
		startingColor = goWithMaterial.renderer.material.color;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(lerpFrist && !isLerping)
		{
			isLerping = true;
			iTween.ColorTo(goWithMaterial, iTween.Hash("color", colorToLerp, "time", AnimationTime, "oncompletetarget", gameObject, "oncomplete", "ChangeColor", "easetype", iTween.EaseType.easeInQuad));
		}
		else if(!lerpFrist && !isLerping)
		{
			isLerping = true;
			iTween.ColorTo(goWithMaterial, iTween.Hash("color", startingColor, "time", AnimationTime, "oncompletetarget", gameObject, "oncomplete", "ChangeColor", "easetype", iTween.EaseType.easeInQuad));
		}
	}
	
	void ChangeColor()
	{
		lerpFrist = !lerpFrist;
		isLerping = false;
	}
}
