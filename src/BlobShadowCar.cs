/*
 * Spawns the car's shadow objects once at start: a shadow that tracks this transform through
 * Follow and, if a sprite prefab is set, a ground sprite tied to this car with a 0.1 offset and
 * named after it.
 */
using UnityEngine;

public class BlobShadowCar : MonoBehaviour 
{
	public GameObject BlobShadow;
	public GameObject BlobShadowSprite;
	GameObject blobShadowInstancied; //instance of the blob shadow
	GameObject blobSpriteInstance_Id;


	// Use this for initialization
	void Start () 
	{
		blobShadowInstancied = Instantiate(BlobShadow) as GameObject;
		blobShadowInstancied.GetComponent<Follow>().toFollow = transform;
        if (BlobShadowSprite)
        {
            blobSpriteInstance_Id = Instantiate(BlobShadowSprite) as GameObject;
            blobSpriteInstance_Id.GetComponent<ShadowSpritePosition>().ParentCar = transform;
            blobSpriteInstance_Id.GetComponent<ShadowSpritePosition>().GroundOff = 0.1f;
            blobSpriteInstance_Id.name = gameObject.name + "_SHADOW-SPRITE";
        }
        // Removes only this component; the spawned shadows keep running.
        Destroy(this);
	}

	
}
