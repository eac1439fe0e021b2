/*
 * Holds one shared set of race results and result labels, filled in by other code through its
 * properties, and writes them out to the result screen. DisplayRaceResults finds the player's
 * place in the standings, picks a cheer message, names the championship and the track derived from
 * it, and lists each lap time; every label object and both the standings and lap-time arrays must
 * be set before it runs. Text comes from Language when it has an entry, with fixed fallbacks.
 */
using UnityEngine;

public sealed class ScoreManager
{
    /// <summary>
    /// Created once when the class initializes; the private constructor keeps it the only instance.
    /// </summary>
    private static readonly ScoreManager _instance = new ScoreManager();

	private int[] _points = new int[]{15,12,10,7,3};
	
    private int _racesPerChampionship = 3;
	
    private int[] _cheerLevels = new int[] { 3, 5 }; // 1 = "Awesome!", 2 = "So close!", 3 = "Better luck next time"

    /// <summary>
    /// Whole seconds per lap, in lap order; DisplayRaceResults prints one line per entry.
    /// </summary>
    private int[] _lapTimes;
    private int[] _positions;
    /// <summary>
    /// Racer IDs in finishing order; the index of the player's ID plus one is the place.
    /// </summary>
    private int[] _racerStandings;

    private GameObject _lblRaceName;
    private GameObject _lblCheer;
    private GameObject _lblPlayerPosition;
    private GameObject _lblLaps;
    private GameObject _lblLapTimes;
    private GameObject _lblTop5PositionList;
    private GameObject _lblTop5RacersList;
    private GameObject _lblChampionshipName;

    private int _modeID;
    private int _championshipID;
    private int _championshipRace;
    private int _trackID;
    private int _racerID;


    private ScoreManager()
    {
    }

    public int[] LapTimes
    {
        get { return _lapTimes; }
        set { _lapTimes = value; }
    }

    public int[] Positions
    {
        get { return _positions; }
        set { _positions = value; }
    }

    public int[] RacerStandings
    {
        get { return _racerStandings; }
        set { _racerStandings = value; }
    }

    public GameObject lblRaceName
    {
        get { return _lblRaceName; }
        set { _lblRaceName = value; }
    }

    public GameObject lblCheer
    {
        get { return _lblCheer; }
        set { _lblCheer = value; }
    }

    public GameObject lblPlayerPosition
    {
        get { return _lblPlayerPosition; }
        set { _lblPlayerPosition = value; }
    }

    public GameObject lblLaps
    {
        get { return _lblLaps; }
        set { _lblLaps = value; }
    }

    public GameObject lblLapTimes
    {
        get { return _lblLapTimes; }
        set { _lblLapTimes = value; }
    }

    public GameObject lblTop5PositionList
    {
        get { return _lblTop5PositionList; }
        set { _lblTop5PositionList = value; }
    }

    public GameObject lblTop5RacersList
    {
        get { return _lblTop5RacersList; }
        set { _lblTop5RacersList = value; }
    }

    public GameObject lblChampionshipName
    {
        get { return _lblChampionshipName; }
        set { _lblChampionshipName = value; }
    }

    public int ModeID
    {
        get { return _modeID; }
        set { _modeID = value; }
    }

    public int ChampionshipID
    {
        get { return _championshipID; }
        set { _championshipID = value; }
    }

    public int ChampionshipRace
    {
        get { return _championshipRace; }
        set { _championshipRace = value; }
    }

    public int TrackID
    {
        get { return _trackID; }
        set { _trackID = value; }
    }

    public int RacerID
    {
        get { return _racerID; }
        set { _racerID = value; }
    }

    /*
     * Accéder à l'unique instance
     */  
    public static ScoreManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public void DisplayTimeTrialResults()
    {

    }

    public void DisplayRaceResults()
    {
        // Display player position
        int playerPosition = 0;
        // A place of 0 means the player's ID is absent from the standings; it still maps to the
        // first cheer level.
        playerPosition = GetPlayerPosition(_racerStandings);

        // Display cheer message
        string cheerMsg = GetCheerMessage(playerPosition, _cheerLevels);
        _lblCheer.GetComponent<UILabel>().text = cheerMsg;

        //get the language
        string championshipName = Language.Get((Language.LanguageText)System.Enum.Parse (typeof(Language.LanguageText), "txtChampionshipName" + _championshipID.ToString()));

        if(championshipName == string.Empty){
            if(_championshipID == 1){
                championshipName = "Sweet Ride Grand Prix";
            }else if(_championshipID == 2){
                championshipName = "Cakeway Grand Prix";
            }else if(_championshipID == 3){
                championshipName = "Frosty Rally Grand Prix";
            }else if(_championshipID == 4){
                championshipName = "Sugar Rush Grand Prix";
            }
        }


        // Display track/championship name
        string championshipNameDisplay = championshipName;
        _lblChampionshipName.GetComponent<UILabel>().text = championshipNameDisplay;

        // Tracks are numbered in blocks of three per championship: championship 2, race 3 gives
        // track 6.
        int trackID = (_championshipID - 1) * _racesPerChampionship + _championshipRace;

        //get the language
        string raceNameDisplay = Language.Get((Language.LanguageText)System.Enum.Parse (typeof(Language.LanguageText), "txtTrack" + trackID.ToString()));

        if(raceNameDisplay == string.Empty){
            raceNameDisplay = "Track " + trackID;
        }

        _lblRaceName.GetComponent<UILabel>().text = raceNameDisplay;
        
        // Display lap times
        string lapNames = string.Empty;
        string lapTimes = string.Empty;

        string strLap = Language.Get(Language.LanguageText.txtLap);
        if(strLap == string.Empty){
            strLap = "Lap";
        }

        for (int i = 1; i <= _lapTimes.Length; i++)
        {
            // Each label is the localized lap word and its number, one per line so it lines up
            // with the time beside it.
            lapNames += string.Format("{0} {1}\n", strLap, i.ToString());

            // A lap of 125 seconds gives floor(125 / 60) = 2 minutes and 125 - 120 = 5 seconds,
            // printed as 02:05.
            int minutes = System.Convert.ToInt32( System.Math.Floor(_lapTimes[i - 1] / 60.0f ));
            int seconds = _lapTimes[i - 1] - (minutes * 60);

            lapTimes += string.Format("{0}:{1}\n", minutes.ToString("00"), seconds.ToString("00"));

        }

        _lblLaps.GetComponent<UILabel>().text = lapNames;
        _lblLapTimes.GetComponent<UILabel>().text = lapTimes;
    }

    /// <summary>
    /// Returns the one-based place of the first standing equal to the player's racer ID, or 0 when
    /// none matches.
    /// </summary>
    private int GetPlayerPosition(int[] aRacerStandings)
    {
        int playerPosition = 0;
        bool playerPositionFound = false;

        for (int i = 0; i < (aRacerStandings.Length) && !playerPositionFound; i++)
        {
            if (aRacerStandings[i] == _racerID)
            {
                playerPosition = i + 1;
                playerPositionFound = true;
            }
        }

        return playerPosition;
    }

    /// <summary>
    /// The level is the first one-based index whose threshold is at least the place, or one past
    /// the last threshold. With {3, 5}, places 1 to 3 give level 1, places 4 and 5 give level 2,
    /// and 6 or later give level 3.
    /// </summary>
    private string GetCheerMessage(int playerPosition, int[] aCheerLevels)
    {
        int cheerLevelFound = aCheerLevels.Length + 1;
        bool cheerLevelCalculated = false;

        for (int i = 1; i <= aCheerLevels.Length && !cheerLevelCalculated; i++)
        {
            if (playerPosition <= aCheerLevels[i - 1])
            {
                cheerLevelCalculated = true;
                cheerLevelFound = i;
            }
        }

        //get the language
        string msg = Language.Get((Language.LanguageText)System.Enum.Parse (typeof(Language.LanguageText), "txtCheer" + cheerLevelFound.ToString()));

        if(msg == string.Empty ){
            if(cheerLevelFound == 1){
                msg = "Awesome!";
            }else if(cheerLevelFound == 2){
                msg = "So close!";
            }else if(cheerLevelFound == 3){
                msg = "Better luck next time";
            }
        }

        return msg;
    }

}
