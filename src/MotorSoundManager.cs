/*
 * Simulates an engine note by choosing a virtual gear from the car's speed and setting the audio
 * pitch within that gear. Awake registers with the sound manager so pausing goes through Pause.
 * Update matches volume to the SFX setting, reads speed from the player or AI driving component,
 * builds the gear table on first use, then shifts gear and sets pitch.
 */
using UnityEngine;

public class MotorSoundManager : MonoBehaviour
{
    #region Pitch variables
    private const float MAXIMUM_PITCH = 5f;
    private const float MINIMUM_PITCH = 1f;
    #endregion

    #region Editor variables
    public AudioSource motorSound;  //reference to the audio source

    public int nbrGears = 4;
    public float gearsOffset = 5f;
    public float pitchOffset = 0.2f;
    #endregion

    #region Private variables
    private NewDriving playerDriver;
    private AIDriverController aiDriver;

    private float[] gearsSpeed;
    private float[] maxPitches;
    private float[] minPitches;
    private int currentGear;
    private float currentSpeed;
    #endregion



    #region default Unity functions
    private void Awake()
    {
        //add the motor sound manager to the soundManager to handle pause/unpause
        SoundManager.Instance.AddMotorSound(this);
    }

    private void Update()
    {
        //adjust volume according to the SoundManager
        motorSound.volume = SoundManager.Instance.GetSFXVolume();

        //set the references if not there already, init the gears speed and pitch
        if(!playerDriver && !aiDriver){
            playerDriver = GetComponent<NewDriving>();
            aiDriver = GetComponent<AIDriverController>();
            InitGears(playerDriver ? playerDriver.maxSpeed : aiDriver.m_maxSpeed);
        }

        currentSpeed = playerDriver ? playerDriver.currentSpeed : aiDriver.m_currentSpeed;

        //manage the gear
        if(currentGear+1 < gearsSpeed.Length && currentSpeed >= gearsSpeed[currentGear+1]+gearsOffset){
            currentGear++;
        } else if( currentGear-1 >= 0 && currentSpeed < gearsSpeed[currentGear-1]-gearsOffset) {
            currentGear--;
        }

        //modify the pitch
        motorSound.pitch = Mathf.Lerp(MINIMUM_PITCH,MAXIMUM_PITCH, currentSpeed / (gearsSpeed[currentGear]*2f));
    }
    #endregion



    #region Gears init function
    private void InitGears(float maxSpeed)
    {
        float maxPitch = MAXIMUM_PITCH / 3f;
        float minPitch = MINIMUM_PITCH;

        gearsSpeed = new float[nbrGears];
        minPitches = new float[nbrGears];
        maxPitches = new float[nbrGears];

        for(int i=0; i<nbrGears; i++) {
            // Gear speeds split maxSpeed evenly: 100 with 4 gears gives 20, 40, 60, 80.
            gearsSpeed[i] = (i+1) * maxSpeed/ (nbrGears+1);
            minPitches[i] = minPitch + i*pitchOffset;
            minPitch = minPitches[i];
            maxPitches[i] = maxPitch + i*pitchOffset;
            maxPitch = maxPitches[i];
        }
    }

    
    #endregion


    #region Pause / Unpause function
    /// <summary>
    /// true pauses the source; false resumes it through Play.
    /// </summary>
    public void Pause(bool state){
        if(state)
            motorSound.Pause();
        else
            motorSound.Play();
    }

    #endregion

}
