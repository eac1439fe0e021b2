/*
 * Drives a character's sideways lean from the horizontal input axis. A looping idle clip plays as
 * the base, while the left and right lean clips sit on a higher layer as additive, clamped,
 * full-weight states whose playback position Update sets directly instead of letting it advance.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {
	
	private const string ANIMATION_IDLE = "idle";
	private const string ANIMATION_LEFT = "Left";
	private const string ANIMATION_RIGHT= "Right";
	
	private AnimationState leanLeft;
	private AnimationState leanRight;
	
	public GameObject Driver;
	
	
	// Use this for initialization
	void Start () {
		leanLeft = Driver.animation[ANIMATION_LEFT];
		leanRight = Driver.animation[ANIMATION_RIGHT];
		
		leanLeft.layer = 10;
		leanRight.layer = 10;
		
		leanLeft.blendMode = AnimationBlendMode.Additive;
		leanRight.blendMode = AnimationBlendMode.Additive;
		
		leanLeft.wrapMode = WrapMode.ClampForever;
		leanRight.wrapMode = WrapMode.ClampForever;
		
		leanRight.enabled = true;
		leanLeft.enabled = true;
		
		leanRight.weight = 1;
		leanLeft.weight = 1;
		
		
		Driver.animation[ANIMATION_IDLE].wrapMode = WrapMode.Loop;
		
		
		Driver.animation.Play(ANIMATION_IDLE);
	} 
	
	// Update is called once per frame
	void Update () 
	{
		float val = Input.GetAxis("Horizontal");
		// Input from -1 to 1 picks the frame: -0.6 puts the left lean 60% through its clip and
		// gives the right lean -0.6, a time before its start.
		leanLeft.normalizedTime = -val;
		leanRight.normalizedTime = val;
	}
}
