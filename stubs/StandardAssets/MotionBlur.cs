// Stand-in for the Standard Assets image effect MotionBlur (headless; see README): keeps the amount
// of blur the camera would draw with.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
	public float blurAmount = 0.8f;
}
