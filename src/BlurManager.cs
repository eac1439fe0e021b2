/* - BlurManager.cs
//
// This class modifies the Motion Blur of the camera according to the car speed
*/

using UnityEngine;

public class BlurManager : MonoBehaviour
{
    #region Blur variables
    private const float MINIMUM_SPEED = 60f;  // Blur only triggered when speed is superior to 60;
    private const float MAXIMUM_BLUR_AMOUNT = 0.55f;  // The maximum blur amount
    #endregion

    #region Editor variables
    public CameraFoV cameraFOV;  // The camera we are getting the target from
    public MotionBlur motionBlur;  // Reference to the motion blur

    #endregion

    #region Private variables
    private NewDriving playerDriver;
    private float blurMod;
    private bool blurOn;
    #endregion


    #region Default Unity functions
    private void OnEnable()
    {
        // Attach the boost state handler
        NewDriving.onBoost += new NewDriving.BoostActivationHandler(onBoostReceived);
    }

    private void OnDisable()
    {
        // Detach the boost state handler
        NewDriving.onBoost -= new NewDriving.BoostActivationHandler(onBoostReceived);
    }

    private void Update()
    {

        if (playerDriver)
        {
            //compute the new blur amount
            blurMod = blurOn ? 0.2f : 0f;  // if boosting, blur when boosting is on
            // Above 60 speed a fixed 0.3 is added, not a gradual ramp.
            blurMod += playerDriver.currentSpeed > MINIMUM_SPEED ? 0.3f : 0f;  // if the speed is greater than the minimum speed, then add some blur

            motionBlur.blurAmount = blurMod;
        } else if(cameraFOV.TargetCar)
        {
            // update the player driver if the camera is pointing on the playerCar
            playerDriver = cameraFOV.TargetCar.GetComponent<NewDriving>();
            
        }
    }
    #endregion

    // Handlers

    // this will be triggered when the car is boosting
    private void onBoostReceived(bool isBoosting)
    {
        blurOn = isBoosting;
    }
}
