/*
 * Animates a UILabel counting up from 0 to ValueToDisplay: StartAnimation sets the rate, Update
 * raises the count once StartDelay has passed, and StopAnimation writes the exact final value.
 */
using System;
using UnityEngine;

public class LabelScoreDisplay : MonoBehaviour
{
	#region field

		public float AnimationLength = 1f;
		
		public int ValueToDisplay;
		
		public string Prefix = string.Empty;
		public string Suffix = string.Empty;
		
		public float StartDelay;
		
		private bool Active;
		private float StartTime;
		private float AnimationStep;
		private int currentDisplayedScore;
		
	#endregion
	#region monobehaviour
		// Use this for initialization
		void Start () 
		{
			Active = false;
		}
			
		public void StartAnimation()
		{
			this.GetComponent<UILabel>().text = string.Empty;
			Active = true;
			StartTime = Time.time;
			this.currentDisplayedScore = 0;
			
			if(AnimationLength > 0)
			{
				// The step is units per second: 100 over 2 seconds gives 50, so 1.5 seconds after
				// the delay the label reads 75. A length of zero or less makes the count last one
				// second.
				AnimationStep = this.ValueToDisplay / AnimationLength;
			}
			else
			{
				AnimationStep = this.ValueToDisplay;
			}
		}
		
		public void StopAnimation()
		{
			this.Active = false;
			
			this.GetComponent<UILabel>().text = Prefix + ValueToDisplay.ToString() + Suffix;
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(Active && (Time.time > StartTime + StartDelay))
			{
				// The count follows the time since the delay ended, so a small step still rises.
				this.currentDisplayedScore = Convert.ToInt32(this.AnimationStep * (Time.time - StartTime - StartDelay));
				
				this.GetComponent<UILabel>().text = Prefix + this.currentDisplayedScore.ToString() + Suffix;
				
				// The last frame can overshoot the target; StopAnimation replaces it with the
				// exact value.
				if(this.currentDisplayedScore >= this.ValueToDisplay)
				{
					StopAnimation();
				}
			}
		}
	#endregion
}
