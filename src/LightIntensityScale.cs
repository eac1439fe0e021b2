/*
 * Pulses the light between minIntensity and maxIntensity at speed units per second. Clamping lands
 * the value exactly on each bound, so the equality checks reverse the direction.
 */
using UnityEngine;

public class LightIntensityScale : MonoBehaviour 
{
	public float speed = 2.0f;
	public float minIntensity;
	public float maxIntensity;

	bool goingUp = false;

	// Update is called once per frame
	void Update () 
	{


		if(goingUp)
		{
			light.intensity += Time.deltaTime * speed;
			light.intensity = Mathf.Clamp(light.intensity, minIntensity, maxIntensity);

			if(light.intensity == maxIntensity)
			{
				goingUp = false;
			}
		}
		else
		{
			light.intensity -= Time.deltaTime * speed;
			light.intensity = Mathf.Clamp(light.intensity, minIntensity, maxIntensity);

			if(light.intensity == minIntensity)
			{
				goingUp = true;
			}
		}


	}
}
