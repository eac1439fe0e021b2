using UnityEngine;

/// <summary>
/// Ends the race on start when a GameManager object exists; without it nothing happens.
/// </summary>
public class EndGame : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		GameObject go = GameObject.Find("__gameManager");
		if(go)
		{
			GameManager gamemanager = go.GetComponent<GameManager>();
			if(gamemanager)
			{
				gamemanager.EndRace();
			}
			else
				Debug.LogWarning("Please use LoadOnce secene to acces GameManager and finish the game.");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
