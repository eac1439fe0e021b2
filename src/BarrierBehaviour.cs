using UnityEngine;

public class BarrierBehaviour : MonoBehaviour
{

    public bool show = false;

    public bool triggerCollider = true;

    void Awake()
    {
        // Read only in Awake, so later changes to triggerCollider do nothing.
        gameObject.collider.isTrigger = triggerCollider;


        //hide the pipe used in editor to define height
        transform.renderer.enabled = show;


    }


}
