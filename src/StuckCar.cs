/*
 * Watches a car for being flipped or driving the wrong way. Start collects respawn points under
 * WayPointParent and a hidden spawn effect; Update counts time spent tilted and, past
 * flippedTimeout, shows the effect and moves the car to the nearest point through FindPosition.
 * CheckIfReverse follows the distance to the next gate and gate changes to raise reverseTime,
 * which shows or hides the wrong-way sprite. lastGateNum, lastDistance and reverseTime are shared
 * state that CleanForwardChecks resets after a respawn or a forward gate change.
 */
using UnityEngine;
using System.Collections.Generic;

public class StuckCar : MonoBehaviour
{
 
    public float flippedTimeout = 3;

    public GameObject spawnFXPrefab;
    private GameObject spawnFX;

           
    public float flippedTime = 0;
    public float reverseTime = 0;

    public Vector3 up;

    public GameObject WayPointParent;

    public List<Transform> points;

    private RacerData rcData;
    

    void Start()
    {
        if (WayPointParent != null)
        {
            points = new List<Transform>();
            for (int i = 0; i < WayPointParent.transform.childCount; i++)
            {
                Transform point = WayPointParent.transform.GetChild(i);
                Debug.Log(point);
                points.Add(WayPointParent.transform.GetChild(i));
            }
            rcData = gameObject.GetComponent<Racer>().RacerInfo;
            // lastGateNum -1 sends the first check down the gate-change path, which accepts any
            // starting gate as forward.
            lastDistance = 100000;
            lastGateNum = -1;
        }
        else
            rcData = null;

         
        spawnFX = (GameObject)Instantiate(spawnFXPrefab);
        spawnFX.SetActiveRecursively(false);
    }

    void Update()
    {
        up = transform.up;
        // Up-vector y below 0.77 means tilted about 40 degrees or more; any more upright frame
        // resets the timer.
        if (transform.up.y < 0.77f)
            flippedTime += Time.deltaTime;
        
        else
            flippedTime = 0;

        if (flippedTime > flippedTimeout)
        {
            Debug.Log("CAR IS FLIPPED, RESET");
            Debug.Log("CAR IS FLIPPED, RESET");
            if (!spawnFX.active)
                spawnFX.SetActiveRecursively(true);

            // Repeats each frame past the timeout; flippedTime resets only when a point is found.
            FindPosition();
        }

        // Cars with a LevelCar component skip the wrong-way check.
        if(gameObject.GetComponent<LevelCar>() == null)
          CheckIfReverse();  
        else
            reverseTime = 0;

        // Uses the flip timeout; the sprite is found by name on the first frame needed and enabled
        // on a later frame.
        if (reverseTime > flippedTimeout)
        {
            if (wrongWay && !wrongWay.GetComponent<UISprite>().enabled)
            {
                wrongWay.GetComponent<UISprite>().enabled = true;
            }
            else if (!wrongWay)
            {
                wrongWay = GameObject.Find("spr_WrongWay");
            }
        }
        else if (wrongWay && wrongWay.GetComponent<UISprite>().enabled)
        {
            wrongWay.GetComponent<UISprite>().enabled = false;
        }
    }

    void FindPosition()
    {
        float dist = 100000;
        Transform point = null;
        // Linear scan for the nearest point; with no points nothing moves.
        foreach (Transform tr in points)
        { 
            if ( dist > Vector3.Distance(transform.position, tr.position))
            {
                dist = Vector3.Distance(transform.position, tr.position);
                point = tr;

            }
        } 

        if (point != null)
        {

        transform.position = point.position;
        transform.rotation = point.rotation;
        // Rebuilds rotation from forward alone, dropping the point's roll.
        transform.rotation = Quaternion.LookRotation(transform.forward);
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        flippedTime = 0;
        CleanForwardChecks();
        spawnFX.SetActiveRecursively(false);
        }

    }
    float lastDistance;

    float lastGateNum;

    void CleanForwardChecks()
    {
        
        // Needs rcData; rebaselines gate and distance so the next check starts fresh.
        lastGateNum = rcData.currentGate;
        rcData.UpdateDistanceToNext();
        lastDistance = rcData.distanceToNext;
        reverseTime = 0;
    }

    GameObject wrongWay;

    void CheckIfReverse()
    {

        //Going forwards, will decrease in distance!

        if (rcData != null)
        {


           
            // Within the same gate, a distance that did not shrink adds reverse time when speed is
            // positive; the 0.1 cut means the next frame must be over 0.1 closer to reset.
            if (rcData.currentGate == lastGateNum)
            {

                rcData.UpdateDistanceToNext();
                if (rcData.distanceToNext >= lastDistance )
                {
                        if ( gameObject.GetComponent<NewDriving>().currentSpeed > 0)
                            reverseTime += Time.deltaTime;
                    lastDistance = rcData.distanceToNext-0.1f;
                }
                else
                {
                    lastDistance = rcData.distanceToNext;
                    reverseTime = 0;
                }
            }

            

            else
            {
                //if we just changed, lets only let gates +2 mess this up
                if (rcData.currentGate == 0 && lastGateNum != 1)
                {
                    CleanForwardChecks();
                    return;
                }
                else if (rcData.currentGate == 0 && lastGateNum == 1)
                {
                    reverseTime = flippedTimeout + 10;
                    lastGateNum = rcData.currentGate;
                    lastDistance = rcData.distanceToNext;
                }
               


                // A higher gate is forward; a lower one forces the wrong-way state at once, 10 s
                // past the timeout, with a baseline 5 below the current distance.
                if (rcData.currentGate > lastGateNum)
                {
                    lastGateNum = rcData.currentGate;

                    lastDistance = rcData.distanceToNext;
                    CleanForwardChecks();
                }
                else
                {
                    lastGateNum = rcData.currentGate;
                    rcData.UpdateDistanceToNext();
                    lastDistance = rcData.distanceToNext -5;
                    reverseTime = flippedTimeout + 10;
                }

            }
        }
        else
        {
            
            // Without race data it is fetched and the baseline reset, as in Start.
            rcData = gameObject.GetComponent<Racer>().RacerInfo;
            lastDistance = 100000;
            lastGateNum = -1;
        }
    }
 
}
