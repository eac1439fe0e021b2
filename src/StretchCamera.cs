using UnityEngine;


public class StretchCamera : MonoBehaviour
{
	public float targetaspect = 1.5f;
	
	float windowaspect;
	float scaleheight;
	
	Camera cam;
	
	// Get the Camera component
	void Start()
	{
		cam = gameObject.camera;
	}
	
	// Strech camera depending on the aspect ratio
	void Update()
	{
		Rect rect = cam.rect;

		windowaspect = (float)Screen.width / (float)Screen.height;

		// Below 1 the window is narrower than targetaspect, so bars go top and bottom. At 1.5 on
		// 4:3: height 0.889, y 0.056; on 16:9: width 0.844, x 0.078.
		scaleheight = windowaspect / targetaspect;

		if (scaleheight < 1.0f)
		{  
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
		}
		else // add pillarbox
		{
			float scalewidth = 1.0f / scaleheight;
			
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
		}

		// Set the cam rect only it's an update
		if(rect.x != cam.rect.x ||
		   rect.y != cam.rect.y ||
		   rect.width != cam.rect.width ||
		   rect.height != cam.rect.height)
		{
			cam.rect = rect;
		}
	}
}
