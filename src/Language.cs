/*
 * Holds localized UI and story strings, plus configurable input keys, in static arrays that other
 * code reads through the Get overloads. Two coroutines, LoadText and LoadSettings, each download
 * an XML file from a base path chosen by platform. Each fills its arrays by looking up every enum
 * member's name, and LoadSettings also writes parsed keys and the promo-code flag into
 * GameManager's static fields. Each loader adds one to a shared readyCount when it ends, and
 * isReady turns true only once that count reaches waitingForNbr. Both coroutines must be started,
 * and the arrays must exist, before Get returns loaded text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;


public class Language : MonoBehaviour
{
    #region Attributes

    /// <summary>
    /// Each member's implicit value is its array index, from 0 for Menu_Help to 115 for
    /// txtChampionshipName4. The member order is therefore the index order, and each member's name
    /// is the id looked up in the UI group of the strings file.
    /// </summary>
    public enum LanguageText
    {
        Menu_Help,
        txtRacer10Name,

        txtTimeTrialResults,

        txtRacer3Name,


        txtRacer6Name,
        Label_RacerSelect,
        Menu_RacerSelect,


        txtLap,
        txtSuffixPosition2,

        txtSuffixPosition3,
        txtRecordLap,

        Label_TrackSelect,

        txtChampionshipName1,

        txtChampionshipName2,

        txtBestTimesTrack4,

        txtCheer1,

        Menu_TimeTrial,
        txtSuffixPositionOthers,

        txtChampionshipName3Short,
        Menu_Next,

        txtSuffixPosition1,
        txtBestTimesTrack3,
        txtRaceResults,
        txtRacer2Name,
        txtRacer5Name,
        txtRacer8Name,
        txtChampionshipName3,
        Menu_Main,

        txtCheer2,

        txtCheer3,
        txtNewRecord,

        txtChampionshipResults,
        txtPlayerPositionEnd,
        Menu_Options,

        txtRacer9Name,
        Label_ChampionshipSelect,
        txtBestTimesTrack2,
        txtChampionshipName2Short,
        txtBestTimesTitle,

        txtResults,
        txtRacer1Name,
        txtRacer4Name,
        txtRacer7Name,
        Menu_ChampionshipSelect,

        txtFinalLap,
        Menu_TrackSelect,
        txtTrack10,
        txtTrack1,
        txtTrack2,
        txtTrack3,
        txtTrack4,
        txtTrack5,
        txtTrack6,
        txtTrack7,
        txtTrack8,
        txtTrack9,

        txtRecordRace,

        Menu_Championship,
        txtPlayerPositionStart,
        txtTrack11,
        txtTrack12,

        txtBestTimesTrack1,

        txtChampionshipName1Short,
        txtDifficulty,

        txtRaceSubtitleWin,
        txtRacerSubtitle,

        txtTimeSubtitle,

        txtCurrentScoreSubtitle,

        txtCurrentRace,

        txtChampionshipSubtitle1,

        txtChampionshipSubtitle2,

        txtMainMenuHandling,
        txtMainMenuSpeed,

        txtMainMenuPowerup,
        buttonMainMenuSelect,
        buttonMainMenuRace,
        buttonMainMenuPlay,

        pointAbreviation,
        txtYou,

        txtBestTime,

        buttonBack,
        ckbLow,
        ckbMedium,
        ckbHigh,
        lblChampionship,

        lblStartHTP,
        lblQuality,

        lblVolumeControls,

        buttonResume,
        buttonNewGame,
        buttonRestart,

        lblFullscreen,
        buttonOn,
        buttonOff,

        buttonSkip,
        lblAccelerateHTP,
        lblSteeringHTP,
        lblBrakeHTP,
        lblDriftHTP,
        lblOrHTP,
        lblPlusHTP,
        lblSugarCubeHTP,

        buttonOk,
        buttonCancel,
        lbl_EnterCode,

        buttonPromo,
        lblConfirmationErase,
        txtRacer11Name,

        Promocode_KingCandy,
        Promocode_AlreadyInUse,
        Promocode_Wrong,

        txtRaceSubtitleLose,
        tryAgain,
        btnChangeRacer,
        lblSweetness,
        txtChampionshipName4,
    }

    /// <summary>
    /// Values index the story array and names are ids in the Story group; STORY_INTRO1, index 0, is
    /// the only member.
    /// </summary>
    public enum StoryText
    {
        STORY_INTRO1,
    }

    /// <summary>
    /// Values index the inputs array, which holds the raw key text LoadSettings reads for display.
    /// </summary>
    public enum InputText
    {
        POWER_UP,
        POWER_UP_ALT,
        STOP_CAM_FLYING,
        PAUSE,
        PAUSE_ALT
    }

    /// <summary>
    /// Each array is indexed by its enum's int value, so it must hold at least that enum's member
    /// count before the loaders write into it.
    /// </summary>
    public static string[] language;
    public static string[] story;
    public static string[] achievementName;
    public static string[] achievementDesc;
    public static string[] inputs;

    public static int nbrInputText = 5;
    public static int nbrText = 116;		// Size of array : Must have the highest number in enum + 1
    public static int nbrStoryText = 1;
    public static int nbrAchievement = 36;

    /// <summary>
    /// Number of loader runs that must end before isReady flips; LoadText and LoadSettings each add
    /// one.
    /// </summary>
    public static int waitingForNbr = 2;

    public static string editorUrl = "file://" + Application.dataPath.Substring(0, Application.dataPath.LastIndexOf('/')) + "/games/wir_spl_act_sugarrushspeedway/";
    /// <summary>
    /// Other platforms use dataPath itself, with no scheme, as the base.
    /// </summary>
    public static string webURL = Application.dataPath + "/games/wir_spl_act_sugarrushspeedway/";
    public static string stringsURL = "strings/strings.xml";
    public static string settingsURL = "game_config.xml";
    public static string voiceoversURL = "voiceovers/";
    public static string splashscreen = "graphics/";

    public static string uiID = "UI";
    public static string achievementsID = "Achievements";
    public static string storyID = "Story";

    static private string powerUpID = "PowerUp";
    static private string alternativeMousePowerUpID = "AlternativeMousePowerUp";
    static private string stopCamFlyingID = "StopCamFlying";
    static private string pauseID = "PAUSE";
    static private string alternativePauseID = "AlternativePAUSE";
    static private string promocodeCheckID = "HIDE_PROMOCODE";

    /// <summary>
    /// Set by whichever loader ends second; readyCount only ever goes up here.
    /// </summary>
    public static bool isReady = false;
    static int readyCount = 0;
    #endregion

    #region Language text variable and methods
    /// <summary>
    /// Returns the loaded text once isReady. Otherwise, or for a null slot, it logs and stores an
    /// empty string in that slot so the call still returns a string. A call made before isReady
    /// also blanks a slot LoadText may already have filled, so call it only after isReady.
    /// </summary>
    public static string Get(LanguageText id)
    {
        if (isReady && (language[(int)id] != null))
            return language[(int)id];
        else
        {
            Debug.Log("Text_ID doesnt exist! : " + id);
            language[(int)id] = string.Empty;
            return language[(int)id];
        }
    }

    /// <summary>
    /// Same lookup and empty-string fallback as the UI overload, over the story array.
    /// </summary>
    public static string Get(StoryText id)
    {
        if (isReady && (story[(int)id] != null))
            return story[(int)id];
        else
        {
            Debug.Log("StoryText_ID doesnt exist! : " + id);
            story[(int)id] = string.Empty;
            return story[(int)id];
        }
    }

    /// <summary>
    /// Same again over the inputs array, whose slots LoadSettings fills with key text.
    /// </summary>
    public static string Get(InputText id)
    {
        if (isReady && (inputs[(int)id] != null))
            return inputs[(int)id];
        else
        {
            Debug.Log("InputText_ID doesnt exist! : " + id);
            inputs[(int)id] = string.Empty;
            return inputs[(int)id];
        }
    }
    #endregion
    #region Audio Text variable and methods
    #endregion

    #region Load strings and settings from xml

    //Strings
    public static System.Collections.IEnumerator LoadText()
    {
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver keeps LoadXml from fetching external resources, such as a DTD the file
        // refers to.
        xmlDoc.XmlResolver = null;
        bool error = false;
        WWW www = null;

        string link = string.Empty;
        // Editor and standalone desktop players read through the file URL; every other platform
        // uses the dataPath-based path.
        if (Application.platform == RuntimePlatform.WindowsEditor
           || Application.platform == RuntimePlatform.OSXEditor
           || Application.platform == RuntimePlatform.OSXPlayer
           || Application.platform == RuntimePlatform.WindowsPlayer)
            link = editorUrl;
        else
            link = webURL;

        // Building the request can throw. The catch only logs and skips the download, but
        // readyCount is still increased at the end.
        try
        {
            www = new WWW(link + stringsURL);
        }
        catch (Exception e)
        {
            error = true;
            Debug.LogWarning("FAILED TO LOAD TEXT FILE : " + link + stringsURL + " --- ERROR: " + e.ToString());
        }

        if (!error)
        {
            yield return www;

            if (www.error == null)
            {
                xmlDoc.LoadXml(www.text);


                //UI
                Array list = Enum.GetValues(typeof(LanguageText));
                // Walks every LanguageText member. For Menu_Help the path is
                // localizableStrings/group[@id='UI']/string[@id='Menu_Help']/text, and the result
                // goes to index 0.
                for (int i = 0; i < list.Length; i++)
                {
                    // A text missing from the file stays empty, so the code's English fallback shows.
                    XmlNode node = xmlDoc.SelectSingleNode("localizableStrings/group[@id='" + uiID + "']/string[@id='" + list.GetValue(i).ToString() + "']/text");
                    string desc = node != null ? node.InnerText : string.Empty;
                    language[(int)list.GetValue(i)] = desc;
                }

                //STORY
                list = Enum.GetValues(typeof(StoryText));
                // Same lookup in the Story group, filling the story array.
                for (int i = 0; i < list.Length; i++)
                {
                    XmlNode node = xmlDoc.SelectSingleNode("localizableStrings/group[@id='" + storyID + "']/string[@id='" + list.GetValue(i).ToString() + "']/text");
                    string desc = node != null ? node.InnerText : string.Empty;
                    story[(int)list.GetValue(i)] = desc;
                }

            }
            else
                Debug.LogWarning("FAILED TO LOAD TEXT FILE : " + link + stringsURL + " --- ERROR: " + www.error);
        }
        // Counted whether or not the download succeeded, so isReady can turn true with no text
        // loaded.
        readyCount++;
        if (readyCount == waitingForNbr) { isReady = true; }
    }

    //Settings
    public static System.Collections.IEnumerator LoadSettings()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        bool error = false;
        WWW www = null;
        string link = string.Empty;
        if (Application.platform == RuntimePlatform.WindowsEditor
           || Application.platform == RuntimePlatform.OSXEditor
           || Application.platform == RuntimePlatform.OSXPlayer
           || Application.platform == RuntimePlatform.WindowsPlayer)
            link = editorUrl;
        else
            link = webURL;
        try
        {
            www = new WWW(link + settingsURL);
        }
        catch (Exception e)
        {
            error = true;
            Debug.LogWarning("FAILED TO LOAD INPUT FILE : " + link + settingsURL + " --- ERROR: " + e.ToString());
        }

        if (!error)
        {
            yield return www;

            if (www.error == null)
            {
                xmlDoc.LoadXml(www.text);
                // Each setting is read with the path gameSettings/group/string[@id='...']/key in
                // any group, and InnerText is taken straight from the result, so each of these
                // nodes must be present.
                string promocodeCheckText = xmlDoc.SelectSingleNode("gameSettings/group/string[@id='" + promocodeCheckID + "']/key").InnerText;
                string powerUpKeyText = xmlDoc.SelectSingleNode("gameSettings/group/string[@id='" + powerUpID + "']/key").InnerText;
                string alternativePowerUpKeyText = xmlDoc.SelectSingleNode("gameSettings/group/string[@id='" + alternativeMousePowerUpID + "']/key").InnerText;
                string stopCamFlyingKeyText = xmlDoc.SelectSingleNode("gameSettings/group/string[@id='" + stopCamFlyingID + "']/key").InnerText;
                string pauseKeyText = xmlDoc.SelectSingleNode("gameSettings/group/string[@id='" + pauseID + "']/key").InnerText;
                string pauseAlternativeKeyText = xmlDoc.SelectSingleNode("gameSettings/group/string[@id='" + alternativePauseID + "']/key").InnerText;


                // The comparison ignores case: false or FALSE shows the promo-code button, and any
                // other value hides it.
                if (promocodeCheckText.ToLower() == "false")
                {
                    GameManager.showPromoCodeButton = true;
                }
                else
                {
                    GameManager.showPromoCodeButton = false;
                }

                int i;
                // A key name that is no exact key code name keeps the key as it was.
                KeyCode key;
                string format = string.Empty;


                // A number gets the Alpha prefix so that it names a top-row digit key: 5 becomes
                // Alpha5. Names such as Space are used as written. Only 0 to 9 match this way,
                // since 10 gives Alpha10, which is no key code.
                if (Int32.TryParse(powerUpKeyText, out i))
                {
                    format = "Alpha";
                }
                else
                {
                    format = string.Empty;
                }


                if (Enum.TryParse(format + powerUpKeyText, out key)) GameManager.powerUpKey = key;

                // The raw text is stored for display even when it matched no key code.
                inputs[(int)InputText.POWER_UP] = powerUpKeyText;




                // Only 0 or 1 is taken; any other value leaves both the GameManager setting and
                // the display slot unchanged.
                if (Int32.TryParse(alternativePowerUpKeyText, out i) && ((i == 0) || (i == 1)))
                {
                    GameManager.alternativeMousePowerUpKey = i;
                    inputs[(int)InputText.POWER_UP_ALT] = alternativePowerUpKeyText;
                }



                if (Int32.TryParse(stopCamFlyingKeyText, out i))
                {
                    format = "Alpha";
                }
                else
                {
                    // format is shared by all keys, so it must be cleared here. It still holds
                    // Alpha if the power-up key was a number, and Space would then become
                    // AlphaSpace and fail to parse.
                    format = string.Empty;
                }
                if (Enum.TryParse(format + stopCamFlyingKeyText, out key)) GameManager.stopCamFlyingKey = key;

                inputs[(int)InputText.STOP_CAM_FLYING] = stopCamFlyingKeyText;



                if (Int32.TryParse(pauseKeyText, out i))
                {
                    format = "Alpha";
                }
                else
                {
                    format = string.Empty;
                }
                if (Enum.TryParse(format + pauseKeyText, out key)) GameManager.pauseKey = key;


                inputs[(int)InputText.PAUSE] = pauseKeyText;


                if (Int32.TryParse(pauseAlternativeKeyText, out i))
                {
                    format = "Alpha";
                }
                else
                {
                    format = string.Empty;
                }
                if (Enum.TryParse(format + pauseAlternativeKeyText, out key)) GameManager.alternativePauseKey = key;


                inputs[(int)InputText.PAUSE_ALT] = pauseAlternativeKeyText;


            }
            else
                Debug.LogWarning("FAILED TO LOAD INPUT FILE : " + link + settingsURL + " --- ERROR: " + www.error);
        }
        // Counted on a failed download too, as in LoadText.
        readyCount++;
        if (readyCount == waitingForNbr) { isReady = true; }


    }

    #endregion
}
