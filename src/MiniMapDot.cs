/*
 * Moves minimap dots to follow the racers. Start finds the AI and player cars by tag and makes one
 * dot per AI car. It makes a player dot only when avatar textures are set, picking each texture by
 * racer name. It then deactivates its own object, so LateUpdate runs only once something activates
 * it again. Each LateUpdate copies every racer's position to its dot, with a fixed height.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMapDot : MonoBehaviour
{
	private static MiniMapDot instance;

	public GameObject m_AiDot;
	public GameObject m_PlayerDot;
	
	private GameObject[] mAIRacer;
	private Transform[] cachedAiRacerTransform;
	private Transform[] cachedTransform;
	
	private Transform mPlayer;
	private Transform mPlayerDot;
	private List<Transform> mAiRacerDot;
	
	public Texture[] AvatarRaceDot;
	
	public string m_TagNameAI 	= "AI-Racer";
	public string m_TagNamePlayer = "PlayerCar";
	
	public float m_NormalPositionY = 264f;
	public float m_FirstPositionY = 280f;
	
	public float m_NormalDotSize = 1.5f;
	public float m_FirstDotSize = 2f;
	
	public static MiniMapDot Instance
	{
	    get
	    {
	      if(instance == null)
	      {      
	         // Found lazily on first access; this returns null when the scene has no MiniMapDot.
	         instance = (MiniMapDot) FindObjectOfType(typeof(MiniMapDot));
	      }
	      return instance;
	    }
	}

	void Start()
	{
		mAIRacer = GameObject.FindGameObjectsWithTag(m_TagNameAI);
		cachedAiRacerTransform = new Transform[mAIRacer.Length];
		for(int i = 0; i < mAIRacer.Length; i++)
		{
			cachedAiRacerTransform[i] = mAIRacer[i].transform;
		}
		// Needs an object with the player tag; otherwise reading .transform on null throws.
		mPlayer = GameObject.FindGameObjectWithTag(m_TagNamePlayer).transform;
		
		mAiRacerDot = new List<Transform>(mAIRacer.Length);
		
		for(int i = 0; i < mAIRacer.Length; i++)
		{
			GameObject ai = mAIRacer[i];
			GameObject dot = (GameObject)Instantiate(m_AiDot);
			dot.name = ai.name + " DOT";
	   	
			// With no avatar textures, dots are still stored, without a picture, so LateUpdate finds
			// one dot for each AI racer.
			if(AvatarRaceDot.Length > 0)
			{
				dot.GetComponentInChildren<MeshRenderer>().material.mainTexture = AvatarRaceDot[GetIndexTexture(ai.name)];
			}
			mAiRacerDot.Add(dot.transform);
		}

		if(AvatarRaceDot.Length > 0)
		{
			mPlayerDot = ((GameObject)Instantiate(m_PlayerDot)).transform;
			mPlayerDot.GetComponentInChildren<MeshRenderer>().material.mainTexture = AvatarRaceDot[GetIndexTexture(mPlayer.name)];;
			mPlayerDot.name = mPlayer.name + " DOT";
		}
	
		base.gameObject.SetActiveRecursively(false);
	}
	
	Transform ai;
	Transform AIDot;
	
	void LateUpdate()
	{
		SetDotRacerPositionByRacer(ref mPlayer, ref mPlayerDot, true);
	
		for(int i = 0; i < mAIRacer.Length; i++)
		{
			ai = mAIRacer[i].transform;
			// Dots were added in the same order as mAIRacer, so index i pairs each racer with its
			// own dot.
			AIDot = mAiRacerDot[i];
			
			SetDotRacerPositionByRacer(ref ai, ref AIDot, false);
		}
	}
	
	Vector3 vecTemp;
	
	Racer racerInfo;
	Vector3 vecTemp2;
	bool raceCompleted;
	private void SetDotRacerPositionByRacer(ref Transform aRacer, ref Transform aRacerDot, bool isPlayer)
	{
		// This skips the player when AvatarRaceDot was empty and no player dot was made.
		if(aRacer && aRacerDot)
		{
			vecTemp = aRacer.position;

			vecTemp2 = aRacer.localScale;
			vecTemp2.y = m_NormalDotSize;vecTemp2.z = m_NormalDotSize;

			if(isPlayer)
			{
				// The player dot uses m_FirstPositionY (280) and AI dots use m_NormalPositionY
				// (264), while x and z follow the racer.
				vecTemp.y = m_FirstPositionY;
			}
			else
			{
				vecTemp.y = m_NormalPositionY;
			}
			
			racerInfo = aRacer.GetComponent<Racer>();
			if(!raceCompleted && racerInfo.RacerInfo.PollPosition == 1)
			{
				vecTemp2.y = m_FirstDotSize;vecTemp2.z = m_FirstDotSize;
			}
			
			aRacerDot.position = vecTemp;
		}
	}

	public int GetIndexTexture(string RacerName)
	{
		int imgName = -1;

		// Names with or without the "-AI" suffix map to the same index, and names not listed give
		// -1.
		switch(RacerName)
		{
			case "Adorabeezle":
			case "Adorabeezle-AI":
				imgName = 0;
				break;
			case "CandleHead":
			case "CandleHead-AI":
				imgName = 1;
				break;
			case "Crumblelina":
			case "Crumblelina-AI":
				imgName = 2;
				break;
			case "Jubileena":
			case "Jubileena-AI":
				imgName = 3;
				break;
			case "Minty":
			case "Minty-AI":
				imgName = 4;
				break;
			case "Rancis":
			case "Rancis-AI":
				imgName = 5;
				break;
			case "Rumple":
			case "Rumple-AI":
				imgName = 6;
				break;
			case "Snowanna":
			case "Snowanna-AI":
				imgName = 7;
				break;
			case "Taffyta":
			case "Taffyta-AI":
				imgName = 9;
				break;
			case "TheSwizz":
			case "TheSwizz-AI":
				imgName = 8;
				break;
			case "KingCandy":
				imgName = 10;
				break;
		}
		return imgName;
	}

public void RaceCompleted(Transform player)
{
	// Later frames track the given transform instead of the one found by tag.
	mPlayer = player;
	raceCompleted = true;
}
}
