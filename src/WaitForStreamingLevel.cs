using UnityEngine;

/// <summary>
/// Loads a scene once its streamed data is there: at once when it can already be loaded,
/// otherwise on the first frame it can.
/// </summary>
public class WaitForStreamingLevel : MonoBehaviour {
	private static WaitForStreamingLevel instance;

	private string levelToLoad = string.Empty;

	public static WaitForStreamingLevel Instance{
		get{
			// Lazily found in the scene; returns null if none exists.
			if(instance == null)
				instance = FindObjectOfType(typeof(WaitForStreamingLevel)) as WaitForStreamingLevel;
			return instance;
		}
	}

	public void StartToLoad(string scene)
	{
		levelToLoad = scene;
		LoadWhenReady();
	}

	void Update()
	{
		LoadWhenReady();
	}

	private void LoadWhenReady()
	{
		// An empty name means nothing is waiting; the name is cleared so the load is asked for once.
		if(levelToLoad != string.Empty && Application.CanStreamedLevelBeLoaded(levelToLoad))
		{
			string scene = levelToLoad;
			levelToLoad = string.Empty;
			Application.LoadLevel(scene);
		}
	}
}
