/*
 * Supplies car prefabs for the eleven racers, one player and one AI variant each, and creates
 * named instances of them. Start either copies the prefab arrays set in the inspector or hands an
 * asset bundle path to the NonCachingLoad component. In the bundle case, LateUpdate polls the
 * loader each frame, and once it reports ready, Init loads every prefab by name. GetReady turns
 * true only after one of the two paths has filled both lists, and callers should wait for it,
 * since GetCarGameObject indexes those lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarInstanceManager : MonoBehaviour
{
	/// <summary>
	/// Values start at 1, so the list slot for a racer is its id minus 1; MAX (12) is only a bound,
	/// which leaves 11 racers.
	/// </summary>
	public enum RACER { Taffyta = 1, TheSwizz, Rancis, Rumple, Adorabeezle, Jubileena, Minty, Snowanna, CandleHead, Crumblelina, KingCandy, MAX}
	public enum RACER_TYPE {AI, PLAYER};
	public const string NameOfPrefabTaffyta 	= "Taffyta";
	public const string NameOfPrefabSwizzle 	= "TheSwizz";
	public const string NameOfPrefabFluggerbutter = "Rancis";
	public const string NameOfPrefabGloyd 		= "Rumple";
	public const string NameOfPrefabAdorabeezle = "Adorabeezle";
	public const string NameOfPrefabJubileena 	= "Jubileena";
	public const string NameOfPrefabMinty 		= "Minty";
	public const string NameOfPrefabSnowanna 	= "Snowanna";
	public const string NameOfPrefabCandlehead 	= "CandleHead" ;
	public const string NameOfPrefabCrumbelina 	= "Crumblelina";
	public const string NameOfPrefabKingCandy 	= "KingCandy";

	public const string PATH_FILE = "file://";
	public const string PATH_SERVEUR = "http://localhost:81";

	private NonCachingLoad mLoader;
	public string m_PathAssetBundleResources = "/20-Prefabs/AssetBundles/Resources.unity3d";

	public GameObject[] localPlayerCars;
	public GameObject[] localAICars;
	
	private List<GameObject> mPlayerCar;
	private List<GameObject> mAICar;

	private bool mReady;
	private bool mLoaderReady;

	private void Start()
	{
		//If local cars are assigned and not zero, use local init
		if(localPlayerCars.Length > 0)
		{
			LocalInit();
		}
		else
		{
			mLoader = GetComponent<NonCachingLoad>();
			
			if(Application.platform == RuntimePlatform.WindowsEditor)
				m_PathAssetBundleResources = PATH_FILE + Application.dataPath + m_PathAssetBundleResources;
			else
				m_PathAssetBundleResources = Application.dataPath + "/../AssetBundles/Resources.unity3d";
			
			mLoader.Init(m_PathAssetBundleResources);
		}
	}
	
	private void LocalInit()
	{
		// Both inspector arrays must hold at least 11 entries, ordered by racer id from Taffyta,
		// because index i is stored as the car for id i + 1.
		int len = (int)RACER.MAX - 1;
		mPlayerCar = new List<GameObject>(len);
		mAICar = new List<GameObject>(len);
						
		for(int i = 0; i < len; ++i)
		{
			mPlayerCar.Add((GameObject)localPlayerCars[i]);
			mAICar.Add((GameObject)localAICars[i]);
		}
		
		mReady = true;
		// Setting the loader flag here keeps LateUpdate from ever polling mLoader, which stays
		// unassigned in this path.
		mLoaderReady = true;
	}

	private void Init()
	{
		int len = (int)RACER.MAX - 1;
		mPlayerCar = new List<GameObject>(len);
		mAICar = new List<GameObject>(len);

		SetCarGameObject(mAICar, RACER_TYPE.AI);
		SetCarGameObject(mPlayerCar, RACER_TYPE.PLAYER);
		
		mReady = true;
	}

	private void SetCarGameObject(List<GameObject> aGoList, RACER_TYPE aType)
	{
		string splitName = string.Empty;
		if(RACER_TYPE.AI == aType)
			splitName = "-AI";

		// The loop starts at 1 to match the enum values; for example, id 3 with AI requests
		// "Rancis-AI" and stores it at slot 2.
		int len = (int)RACER.MAX;
		for(int i = 1; i < len; ++i)
		{
			aGoList.Add(mLoader.LoadFromURL(GetRacerNameById(i) + splitName));
		}
	}
	
	private void LateUpdate()
	{
		// The flag is set before Init is called, so Init runs only once and later frames skip this
		// block.
		if(!mLoaderReady)
		{
			if(mLoader && mLoader.GetReady())
			{
				mLoaderReady = true;
				Init();
			}
		}
	}
	
	public GameObject GetNewInstanceCar(RACER aRacerId, RACER_TYPE aType, string aNameOnScene = "")
	{
		GameObject c = (GameObject)Instantiate(GetCarGameObject(aRacerId, aType));

		// Unity appends "(Clone)" to instantiated copies, so with no name given "Minty-AI(Clone)"
		// becomes "Minty-AI".
		if(aNameOnScene == string.Empty)
			aNameOnScene = c.name.Replace("(Clone)", string.Empty);

		c.name = aNameOnScene;
		
		return c;
	}

	public GameObject GetNewInstanceCar(int aRacerId, RACER_TYPE aType, string aNameOnScene = "") 
	{
		return GetNewInstanceCar((RACER)aRacerId, aType, aNameOnScene);
	}

	public GameObject GetCarGameObject(RACER aRacerId, RACER_TYPE aType)
	{
		GameObject go = null;

		switch(aType)
		{
		case RACER_TYPE.AI:
			// An id of 0 or MAX gives index -1 or 11, outside the 11-slot lists, and the List
			// indexer throws.
			go = mAICar[((int)aRacerId-1)];
			break;
		case RACER_TYPE.PLAYER:
			go = mPlayerCar[((int)aRacerId-1)];
			break;
		}
	
		return go;
	}

	/// <summary>
	/// Matches against the enum names, which the prefab names share. Returns 0 when nothing matches.
	/// </summary>
	public static int GetRacerIDByName(string Name)
	{
		Name = Name.Replace("-AI", string.Empty);

		// Enum.GetNames orders names by value, so index i holds the racer with id i + 1; for
		// example, "Rumple-AI" becomes "Rumple", found at index 3, which returns 4. The match is
		// case-sensitive.
		for(int i=0; i < ((int)RACER.MAX)-1 ; ++i)
		{
		    if(System.Enum.GetNames(typeof(RACER))[i] == Name)
			{
		        return i+1;
			}
		}

		return 0;
	}

	private string GetRacerNameById(int aRacerId)
	{
		// Ids outside 1 to 11 match no case and return "Nothing".
		string name = "Nothing";
		switch((RACER)aRacerId)
		{
		case RACER.Taffyta:
			name = NameOfPrefabTaffyta;
			break;
		case RACER.TheSwizz:
			name = NameOfPrefabSwizzle;
			break;
		case RACER.Rancis:
			name = NameOfPrefabFluggerbutter;
			break;
		case RACER.Rumple:
			name = NameOfPrefabGloyd;
			break;
		case RACER.Adorabeezle:
			name = NameOfPrefabAdorabeezle;
			break;
		case RACER.Jubileena:
			name = NameOfPrefabJubileena;
			break;
		case RACER.Minty:
			name = NameOfPrefabMinty;
			break;
		case RACER.Snowanna:
			name = NameOfPrefabSnowanna;
			break;
		case RACER.CandleHead:
			name = NameOfPrefabCandlehead;
			break;
		case RACER.Crumblelina:
			name = NameOfPrefabCrumbelina;
			break;
		case RACER.KingCandy:
			name = NameOfPrefabKingCandy;
			break;
		}
		
		return name;
	}
	
	public bool GetReady() { return mReady; }
	
}
