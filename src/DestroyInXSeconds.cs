using UnityEngine;

public class DestroyInXSeconds : MonoBehaviour {
	
	public float KillTimer = 3.0f;

	// Use this for initialization
	void Start () {
		// KillTimer is read once at Start; later changes have no effect.
		Invoke("DestroyMe", KillTimer);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void DestroyMe(){
		Destroy(gameObject);
	}
}
