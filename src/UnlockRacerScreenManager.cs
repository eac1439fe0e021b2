/*
 * Shows which racers a finished championship unlocks. ShowUnlockedRacer records the unlock in
 * PlayerPrefs, fills the racer sprites, disables the menu buttons and animates the panel in. If
 * there is nothing new, it sends the menu FSM "ChampionshipConclusionClick" and destroys itself.
 * CleanUp re-enables the buttons and destroys this screen.
 */
using UnityEngine;
using System.Collections;

public class UnlockRacerScreenManager : MonoBehaviour {
	public GameObject Panel;
	public GameObject[] Buttons;
	public GameObject Blocker;
	public GameObject Text;
	
	PlayMakerFSM menuController;
	
	public RacerUnlockedByChampionship[] racerUnlockedByChampionship;
	
	public UISprite[] RacersImage;
	
	public void ShowUnlockedRacer(int ChampionshipID){
		menuController = GameObject.Find ("MenuController").GetComponent<PlayMakerFSM>();
		
		//no racer to unlock return to menu
		if(ChampionshipID >= 4 || PlayerPrefs.GetInt("racersUnlocked" + ChampionshipID) == 1){
			
			menuController.SendEvent("ChampionshipConclusionClick");
			
			Destroy(gameObject);
			return;
		}
		
		PlayerPrefs.SetInt("racersUnlocked" + ChampionshipID,1);
		
		// IDs are 1-based: ID 2 reads entry 1. RacersImage needs at least as many sprites as that
		// entry has names.
		for(int i = 0;i<racerUnlockedByChampionship[ChampionshipID-1].RacerToUnlock.Length;i++){
			
			RacersImage[i].spriteName = racerUnlockedByChampionship[ChampionshipID-1].RacerToUnlock[i];
			
			RacersImage[i].MakePixelPerfect();
		}
		
		//Make sure all buttons are deactivated first
		for(int i =0 ; i<Buttons.Length;i++){
			Buttons[i].SetActiveRecursively(false);
		}
		
		Panel.transform.position = Vector3.zero;
		
		Hashtable arg = new Hashtable();
		
		arg.Add("scale",new Vector3(800,320,1));
		arg.Add("easetype",iTween.EaseType.easeInOutQuad);
		arg.Add("time",0.5f);
		
		// The blocker scales in over 0.5 s. The text and both racer images wait 0.5 s, then
		// animate together, with the images sliding to local x -88 and 88.
		iTween.ScaleTo(Blocker,arg);
		
		arg = new Hashtable();
		
		arg.Add("scale",new Vector3(388,76,1));
		arg.Add("easetype",iTween.EaseType.easeInOutQuad);
		arg.Add("time",0.5f);
		arg.Add("delay",0.5f);
		
		iTween.ScaleTo(Text,arg);
		
		
		arg = new Hashtable();
		
		arg.Add("position",new Vector3(-88,0,-1));
		arg.Add("easetype",iTween.EaseType.easeInOutQuad);
		arg.Add("islocal",true);
		arg.Add("delay",0.5f);
		arg.Add("time",0.5f);
		
		iTween.MoveTo(RacersImage[0].gameObject,arg);
		
		arg = new Hashtable();
		
		arg.Add("position",new Vector3(88,0,-1));
		arg.Add("easetype",iTween.EaseType.easeInOutQuad);
		arg.Add("islocal",true);
		arg.Add("delay",0.5f);
		arg.Add("time",0.5f);
		
		iTween.MoveTo(RacersImage[1].gameObject,arg);
		
	}
	
	void CleanUp(){
		
		for( int i = 0; i<Buttons.Length;i++){
			Buttons[i].SetActiveRecursively(true);
		}
		Destroy(gameObject);
	}
	
	[System.Serializable]
	public class RacerUnlockedByChampionship{
		public string[] RacerToUnlock;
	}
}
