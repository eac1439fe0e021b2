/*
 * Turns a car whose front collider enters or lingers in this trigger back toward the track. Both
 * trigger callbacks feed BounceCarAway, which, for a grounded car, plays a wall-hit sound, aims
 * the car at a gate, keeps 80% of its speed along the new heading and zeroes its slide time.
 */
using UnityEngine;

public class BounceCarTrigger : MonoBehaviour 
{

    private float stayTime = 0;
    private float stayTrigger = 0.25f;


    void OnTriggerEnter(Collider other) {
        BounceCarAway(other);
    }

    void OnTriggerStay(Collider other) {

        // Lingering counts only after 0.25 s of stay; the timer is shared by everything in the
        // trigger and resets only after a bounce.
        if ((other.name == "front"))
        {
            stayTime += Time.deltaTime;

            if ((stayTime) > stayTrigger)
            {
               BounceCarAway(other);
          }
        }
    }
	
	void BounceCarAway(Collider other)
	{
        if ((other.name == "front"))
        {
            // Expects the front collider two levels below the car root.
            GameObject car = other.transform.parent.parent.gameObject;
			
			if( !car.GetComponent<NewDriving>().IsGrounded() ){
				return;	
			}
			
            if (SoundManager.Instance)
            {
                SoundManager.Instance.PlaySound(SoundManager.SoundList.HIT_WALL, car.transform.position);
            }

            RacerData rc = car.GetComponent<Racer>().RacerInfo;
            Transform wp;
            // Beyond 13 units the next gate is the target; closer, the gate after currentGate + 2
            // is used.
            if (rc.distanceToNext > 13)wp = rc.nextGate;
            else
            {
                RacetrackManager RTM = GameObject.Find("__RaceTrackManager").GetComponent<RacetrackManager>();
                int gateNum = RTM.TrackData.GetNextGateNumber(rc.currentGate + 2);
                wp = RTM.TrackData.GetNextGate(gateNum);
            }
            //Car will be heading towards the next waypoint

            Vector3 tgt = wp.transform.position;

            // Flattening the target height keeps LookAt from pitching the car.
            tgt.y = car.transform.position.y;

            Vector3 v = tgt - car.transform.position;


            car.transform.LookAt(tgt);

            car.rigidbody.angularVelocity = Vector3.zero;
            // At 20 units/s the car leaves at 16 along its new forward.
            v = car.transform.forward * (car.rigidbody.velocity.magnitude * .8f);
            car.rigidbody.velocity = Vector3.zero;
            car.rigidbody.velocity = v;
            
            car.GetComponent<NewDriving>().slideTime = 0;//Start it spinning out
            stayTime = 0;
        }
	}
}
