/*
 * Gathers the particle systems on every object tagged "Firework" at Start and turns their emission
 * off; EnableBoosterEffect then switches emission for all of them together.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireworkManager : MonoBehaviour 
{
	private List<ParticleSystem> mFireWork;
	
	// Use this for initialization
	void Start () 
	{
		mFireWork = new List<ParticleSystem>();
		
		GameObject[] go = GameObject.FindGameObjectsWithTag("Firework");
		
		foreach(GameObject g in go)
		{
			if(g.GetComponent<ParticleSystem>())
				mFireWork.Add(g.GetComponent<ParticleSystem>());
		}
		
		EnableBoosterEffect(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Only objects tagged "Firework" when Start ran are affected, and before Start the list is
	/// null.
	/// </summary>
	public void EnableBoosterEffect(bool onOff)
	{
		foreach(ParticleSystem go in mFireWork)
		{
			go.enableEmission = onOff;
		}
	}
	
	void OnDestroy()
	{
		if(mFireWork != null)
		{
			mFireWork.Clear();
			mFireWork = null;
		}
	}
}
