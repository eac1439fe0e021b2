/*
 * Tweens the sibling UISprite's color from its color at Start toward colorToTween over
 * AnimationTime seconds, advancing once per Update. When the forward pass ends, Loop runs a
 * backward pass and then repeats; otherwise InAndOut runs a backward pass and then deactivates the
 * object; with neither, the color stays at colorToTween.
 */
using UnityEngine;

public class AnimateColorMaterial : MonoBehaviour {
	private Color startingColor;
	public Color colorToTween;
	private bool isFinish = false;
	/// <summary>
	/// Seconds elapsed in the current pass; zeroed at the end of each forward pass and each Loop
	/// backward pass.
	/// </summary>
	private float timeCalculate = 0;
	public float AnimationTime = 1f;
	public bool Loop = true;
	public bool InAndOut = false;

	private Color tempColor = new Color(0,0,0,1);

	// Use this for initialization
	void Start () {
		startingColor = gameObject.GetComponent<UISprite>().color;
	}
	
	void Update()
	{
		if(!isFinish){
			timeCalculate += Time.deltaTime;

			// Mathf.Lerp clamps the fraction to 0..1, so the frame that overshoots lands exactly
			// on colorToTween; with AnimationTime 2 and 0.5 s elapsed, each channel is a quarter
			// of the way there.
			tempColor.r = Mathf.Lerp(startingColor.r, colorToTween.r, timeCalculate / AnimationTime);
			tempColor.b = Mathf.Lerp(startingColor.b, colorToTween.b, timeCalculate / AnimationTime);
			tempColor.g = Mathf.Lerp(startingColor.g, colorToTween.g, timeCalculate / AnimationTime);
			tempColor.a = Mathf.Lerp(startingColor.a, colorToTween.a, timeCalculate / AnimationTime);

			
			gameObject.GetComponent<UISprite>().color = tempColor;
			if(timeCalculate >= AnimationTime){
			    isFinish = true;
				timeCalculate = 0;
			}
		}
		else{
			if (Loop){
				timeCalculate += Time.deltaTime;

				tempColor.r = Mathf.Lerp(colorToTween.r, startingColor.r, timeCalculate / AnimationTime);
				tempColor.b = Mathf.Lerp(colorToTween.b, startingColor.b, timeCalculate / AnimationTime);
				tempColor.g = Mathf.Lerp(colorToTween.g, startingColor.g, timeCalculate / AnimationTime);
				tempColor.a = Mathf.Lerp(colorToTween.a, startingColor.a, timeCalculate / AnimationTime);
				
				gameObject.GetComponent<UISprite>().color = tempColor;	
				if(timeCalculate >= AnimationTime){
					isFinish = false;
					timeCalculate = 0;
				}
			}
			else if(InAndOut){
				timeCalculate += Time.deltaTime;
			
				tempColor.r = Mathf.Lerp(colorToTween.r, startingColor.r, timeCalculate / AnimationTime);
				tempColor.b = Mathf.Lerp(colorToTween.b, startingColor.b, timeCalculate / AnimationTime);
				tempColor.g = Mathf.Lerp(colorToTween.g, startingColor.g, timeCalculate / AnimationTime);
				tempColor.a = Mathf.Lerp(colorToTween.a, startingColor.a, timeCalculate / AnimationTime);
				
				gameObject.GetComponent<UISprite>().color = tempColor;	
				if(timeCalculate >= AnimationTime){
					// timeCalculate is not zeroed here, so if the object is reactivated it
					// switches off again on its next Update unless Reset is called first.
					gameObject.active = false;
				}
			}
		}
	}
	
	public void Reset(){
		isFinish = false;
		timeCalculate = 0;
	}
	
	/// <summary>
	/// The timer keeps its value, so the backward pass starts that far in.
	/// </summary>
	public void SetIsFinished(){
		isFinish = true;
	}
}
