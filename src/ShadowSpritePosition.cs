/*
 * Lays a shadow sprite on the ground under ParentCar. Each frame FindTheGround casts straight down
 * from the car, within 5 units and only against CastSpriteOnLayers; on a hit the sprite moves to
 * the contact point raised by GroundOff and aligns its up axis with the surface normal, and with
 * no hit its renderer is hidden.
 */
using UnityEngine;

public class ShadowSpritePosition : MonoBehaviour 
{
	public Transform ParentCar;
	public float angleUp;
	public Vector3 relativePos;
    public LayerMask CastSpriteOnLayers;
    public float GroundOff = 0.1f;
	
	Transform mTrans;

	// Use this for initialization
	void Start () 
	{
		mTrans = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
	    FindTheGround();
	}

    public void FindTheGround()
    {
        if (!ParentCar) return;                     // Catch un-assigned ParentCar

        RaycastHit hit;
        // Cast a ray downwards from the parent car
        Ray ray = new Ray(ParentCar.position, Vector3.up * -2);

        // Check for a hit within 5 m distance and only including layers masked into 'CastSpriteOnLayers'
        if (Physics.Raycast(ray, out hit, 5.0f, CastSpriteOnLayers))
        {
            renderer.enabled = true;
            // The offset uses the up axis from before the realignment below, so on a slope it
            // trails the surface by one frame.
            transform.position = hit.point + (transform.up * GroundOff);
            transform.up = hit.normal;
        }
        else
        {
            renderer.enabled = false;
        }
    }

	/// <summary>
	/// Needs a MeshCollider with a mesh, else returns; blends the hit triangle's vertex normals by
	/// barycentric weights and draws that, but aligns the sprite and relativePos to the flat hit
	/// normal.
	/// </summary>
	void Test(RaycastHit hit)
	{
		MeshCollider meshCollider = hit.collider as MeshCollider;
 
        if (meshCollider == null || meshCollider.sharedMesh == null)
            return;
 
        Mesh mesh = meshCollider.sharedMesh;
        Vector3[] normals = mesh.normals;
        int[] triangles = mesh.triangles;
        Vector3 n0 = normals[triangles[hit.triangleIndex * 3 + 0]];
        Vector3 n1 = normals[triangles[hit.triangleIndex * 3 + 1]];
        Vector3 n2 = normals[triangles[hit.triangleIndex * 3 + 2]];
        Vector3 baryCenter = hit.barycentricCoordinate;
        Vector3 interpolatedNormal = n0 * baryCenter.x + n1 * baryCenter.y + n2 * baryCenter.z;
        interpolatedNormal = interpolatedNormal.normalized;
 
        Transform hitTransform = hit.collider.transform;
        interpolatedNormal = hitTransform.TransformDirection(interpolatedNormal);

		relativePos = hit.normal;
		transform.up = hit.normal;
		Debug.DrawRay(hit.point, interpolatedNormal);
	}
}
