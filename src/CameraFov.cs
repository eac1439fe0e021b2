/*
 * Widens the main camera's field of view with the target car's speed and can show that speed on
 * screen. Init must run after TargetCar is set, since Update does nothing until the car's driving
 * component is cached.
 */
using UnityEngine;

public class CameraFoV : MonoBehaviour 
{
    public GameObject TargetCar;
    public bool ShowGuiInfo = false;

    [HideInInspector]
    private NewDriving playerDriver;
    public float slowMin = 60f;
    public float fastMax = 80f;
    [HideInInspector]
    private float velocity;


	// Use this for initialization
	void Start () 
    {
		
	}

    public void Init()
    {
        if (TargetCar)
        {
            playerDriver = TargetCar.GetComponent<NewDriving>();
        }
        
    }



    // Update is called once per frame
	void Update () 
    {
        if (playerDriver)
        {
            // Maps speed to an extra angle: with 60 and 80, half of maxSpeed gives 10, so the view
            // eases toward 70; above maxSpeed the clamp caps it at 80.
            float val = ((playerDriver.currentSpeed / playerDriver.maxSpeed) * (fastMax - slowMin));

            val = Mathf.Clamp(val, 0.0f, (fastMax - slowMin));
            Camera.main.fieldOfView = Mathf.SmoothDamp(Camera.main.fieldOfView, slowMin + val, ref velocity, Time.deltaTime * 10.5f);

           
        }

	}

	void OnGUI()
    {
        if (ShowGuiInfo)
        {
            float speed = 0;
            // AI and player cars expose speed differently, so the tag picks the source; any other
            // tag shows 0.
            if (TargetCar.tag == "AI-Racer")
            {
                AIDriverController aiD = TargetCar.GetComponent<AIDriverController>();
                speed = aiD.GetCurrentSpeed();
            }
            else if (TargetCar.tag == "PlayerCar")
            {
                NewDriving playerInfo = TargetCar.GetComponent<NewDriving>();
                speed = playerInfo.currentSpeed;
            }

            GUI.Label(new Rect(40, 130, 130, 25), "Speed : " + speed);
        }
    }

}
