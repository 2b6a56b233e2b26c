/*
 * Drives the main menu scene: Awake writes device and debug flags to PlayerPrefs, and Start
 * restores quality, steering and gyroscope settings from PlayerPrefs into BBStaticVariable and may
 * swap the base menu for a nickname prompt. Button clicks arrive as GotMenuButtonClick messages
 * keyed by the clicked object's name; they show or hide the window GameObjects, set the chosen
 * level in BBStaticVariable and start scene loads. setScrollButtColor tints completed courses from
 * PlayerPrefs. None of the setters here writes PlayerPrefs; their Debug.Log calls only echo the
 * stored value beside the live one.
 */
using UnityEngine;

public class BBmenuController : MonoBehaviour {
	public bool disableFPS = true;
	public bool useNickName = true;
	public bool useTESTDb = false;
	
	public GameObject chooseLevelWindow;
	public GameObject chooseLevelWindow_2D;
	public GameObject BaseMenuWindow;
	public GameObject rankingWindow;
	public GameObject GPlayServiceWindow;
	public GameObject HelpWindows;
	public GameObject checkForNickname;
	public GameObject mobileSettings;
	
	
	/// <summary>
	/// The string must parse as an integer or int.Parse throws; the number is a QualitySettings
	/// level index, e.g. "1" selects the second level.
	/// </summary>
	public void setQuality(string _val)
	{
		int qval = int.Parse(_val);
		QualitySettings.SetQualityLevel(qval);	
	}
	
	
	public void setUseGyroscopeValue(GameObject _val)
	{
		// Reads the checkbox state from the UIToggle on the passed object; it throws if that
		// component is missing.
		bool checkVal = _val.GetComponent<UIToggle>().value;
		
		BBStaticVariable.useGyroscope = checkVal;
		Debug.Log("*** setUseGyroscopeValue *** useGyroscope : " + PlayerPrefs.HasKey("useGyroscope")
																+ " - " + PlayerPrefs.GetInt("useGyroscope")
																+ " - " + BBStaticVariable.useGyroscope
					);
	}
	
	
	void _setUseGyroscopeValue(int _val)
	{
		// The stored preference is an int: 0 means off, any other value on.
		if(_val == 0)
		{
			BBStaticVariable.useGyroscope = false;
		}
		else
		{
			BBStaticVariable.useGyroscope = true;	
		}
	
	   Debug.Log("*** _setUseGyroscopeValue *** useGyroscope : " + PlayerPrefs.HasKey("useGyroscope")
																+ " - " + PlayerPrefs.GetInt("useGyroscope")
																+ " - " + BBStaticVariable.useGyroscope
					);	
	}
	
	
	public void setTurnSpeedValue(string _val)
	{
		// Only the exact strings 20, 30, 40 and 50 match; anything else, e.g. "25", leaves
		// turnSpeedValue unchanged.
		switch (_val) {
			
			case "20":
			BBStaticVariable.turnSpeedValue = 20f;
			break;
			
			case "30":
			BBStaticVariable.turnSpeedValue = 30f;
			break;
			
			case "40":
			BBStaticVariable.turnSpeedValue = 40f;
			break;
			
			case "50":
			BBStaticVariable.turnSpeedValue = 50f;
			break;
			
		}
		
	   Debug.Log("*** setTurnSpeedValue *** turnSpeedValue : " + PlayerPrefs.HasKey("turnSpeedValue")
																+ " - " + PlayerPrefs.GetString("turnSpeedValue")
																+ " - " + BBStaticVariable.turnSpeedValue
					);	
		
	}
	
	
	public void setTurnAtValue(string _val)
	{
		// Exact-string match as well, so "0.10" or "0,1" leaves turnAtValue unchanged.
		switch (_val) {
			
			case "0.1":
			BBStaticVariable.turnAtValue = 0.1f;
			break;
			
			case "0.2":
			BBStaticVariable.turnAtValue = 0.2f;
			break;
			
			case "0.3":
			BBStaticVariable.turnAtValue = 0.3f;
			break;
			
			case "0.4":
			BBStaticVariable.turnAtValue = 0.4f;
			break;
			
		}
		
	    Debug.Log("*** setTurnAtValue *** tutnat : " + PlayerPrefs.HasKey("turnAtValue")
																+ " - " + PlayerPrefs.GetString("turnAtValue")
																+ " - " + BBStaticVariable.turnAtValue
					);	
	}
	
	
	void Awake()
	{
		// Writes the device identifier only the first time, so an existing stored value is kept.
		if(PlayerPrefs.HasKey("MY_UNIQUE_IDENTIFIER"))
		{
			
		}
		else
		    PlayerPrefs.SetString("MY_UNIQUE_IDENTIFIER", SystemInfo.deviceUniqueIdentifier);	
		
		
		// The inspector flags are copied to PlayerPrefs as 1 or 0 on every Awake, overwriting
		// earlier values.
		if(disableFPS)
		{
			PlayerPrefs.SetInt("disableFPS", 1);
		}
		else
			PlayerPrefs.SetInt("disableFPS", 0);
		
		
		
		if(useTESTDb)
		{
			PlayerPrefs.SetInt("useTESTDb", 1);
			Debug.Log("****************************ATTENZIONE***USANDO******TEST DB*******************************");
		}
		else
			PlayerPrefs.SetInt("useTESTDb", 0);
		// Hides the help button and destroys the help window; once destroyed, Unity's bool test on
		// HelpWindows is false, so the if(HelpWindows) guards below skip it.
		GameObject.Find("helpButton").SetActive(false);
		Destroy(HelpWindows);
	}
	
	
	// Use this for initialization
	void Start () {
		// Entering the main menu clears the tournament flag in BBStaticVariableTorneo.
		BBStaticVariableTorneo.isATorneoRace = false;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
		   
		//        **********       QUALITY       **********
		
		Debug.Log("qualityValue : " + PlayerPrefs.HasKey("qualityValue"));
		// Quality is stored as a string; with no entry, level "1" is applied.
		if(!PlayerPrefs.HasKey("qualityValue"))
		{
			setQuality("1");
		}
		else
		{
		    setQuality(PlayerPrefs.GetString("qualityValue"));	
		}
		
		Debug.Log("setQuality : " + PlayerPrefs.HasKey("setQuality") + " - " + PlayerPrefs.GetString("setQuality"));
		
		
		//        **********       TURN AT VALUE       **********
		
		Debug.Log("tutnat : " + PlayerPrefs.HasKey("turnAtValue"));
		// No stored entry leaves the 0.1 default from BBStaticVariable.
		if(!PlayerPrefs.HasKey("turnAtValue"))
		{
		}
		else
		{
		    setTurnAtValue(PlayerPrefs.GetString("turnAtValue"));	
		}
		
		Debug.Log("tutnat : " + PlayerPrefs.HasKey("turnAtValue")
								+ " - " + PlayerPrefs.GetString("turnAtValue")
								+ " - " + BBStaticVariable.turnAtValue);
		
		//        **********       TURN SPEED VALUE       **********
		
		
		Debug.Log("turn speed : " + PlayerPrefs.HasKey("turnSpeedValue"));
		// Likewise the 30 default stays when nothing is stored.
		if(!PlayerPrefs.HasKey("turnSpeedValue"))
		{
		}
		else
		{
		    setTurnSpeedValue(PlayerPrefs.GetString("turnSpeedValue"));	
		}
		
		
		
		Debug.Log("turnSpeedValue : " + PlayerPrefs.HasKey("turnSpeedValue")
								+ " - " + PlayerPrefs.GetString("turnSpeedValue")
								+ " - " + BBStaticVariable.turnSpeedValue);
		//        ********************************************
		
		
		//        **********       GYROSCOPE       **********  
		Debug.Log("useGyroscope : " + PlayerPrefs.HasKey("useGyroscope"));
		// A missing entry is treated as 1, turning the gyroscope on.
		if(!PlayerPrefs.HasKey("useGyroscope"))
		{
			_setUseGyroscopeValue(1);
		}
		else
		{
		    _setUseGyroscopeValue(PlayerPrefs.GetInt("useGyroscope"));	
		}
		
		Debug.Log("useGyroscope : " + PlayerPrefs.HasKey("useGyroscope") 
										+ " - " + PlayerPrefs.GetInt("useGyroscope")
					                    + " - " + BBStaticVariable.useGyroscope
		);
		
		//        ****************************************
		
		//        *****************    SETTINGS             ***************************
		if(useNickName)
		{
			string nickname = PlayerPrefs.GetString("PlayerNickName");
			Debug.Log("nickname : " + nickname);
            // An empty nickname, or one containing Anonymous, swaps the base menu for the nickname
            // window.
            if(string.IsNullOrEmpty(nickname) || nickname.Contains("Anonymous"))
		    {
				checkForNickname.SetActive(true);
			    BaseMenuWindow.SetActive(false);
			}
		}
		//        ***************************************************************
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	
	void GotMenuButtonClick(GameObject _go)
	{
		// Dispatch is on the clicked button's GameObject name; names not listed are ignored.
		switch (_go.name) {
			
			case "1":
			case "2":
			case "3":
			case "4":
			case "5":
			case "6":
			case "7":
			case "8":
			case "9":
			case "10":

				//se sto cliccando la gridview del ranking invio messaggio a BBPanelViewRanking e assegno il valore selezionat
			    if(!BBStaticVariable.isRankingButtonCommand)
				{
					// The button name is the course number, e.g. button "4" sets
					// currentLevelCourse to 4; the loading scene starts directly, keeping the
					// levelToLoad set earlier by a level button.
					int _val = int.Parse(_go.name);
				    BBStaticVariable.currentLevelCourse = _val;
				    Application.LoadLevel("loading");
				}
				else
				{
				    GameObject.Find("BBPanelViewRanking").SendMessage("gotSelectedForRanking", _go.name, SendMessageOptions.DontRequireReceiver);
				}
			break;
			
			case "BUTTON_LEVEL_1_DESERT":
				chooseLevelWindow.SetActive(true);
				BaseMenuWindow.SetActive(false);
				// Tints completed course buttons before they are picked; levelToLoad, the level
				// code and the 2D flag set here are what a course button click later keeps.
				setScrollButtColor("BUTTON_LEVEL_1_DESERT");
				BBStaticVariable.levelToLoad = "desert";
				BBStaticVariable.currentLevelNAME_Code = 1;
			    BBStaticVariable.currentLevelCourseIS_2D = false;
				
				if(HelpWindows)
			       HelpWindows.SetActive(false);
			break;
			
			case "BUTTON_LEVEL_1_VILLAGE":
				BaseMenuWindow.SetActive(false);
				chooseLevelWindow.SetActive(true);
				setScrollButtColor("BUTTON_LEVEL_1_VILLAGE");
				BBStaticVariable.levelToLoad = "village";
				BBStaticVariable.currentLevelNAME_Code = 2;
			    BBStaticVariable.currentLevelCourseIS_2D = false;
				
				if(HelpWindows)
			       HelpWindows.SetActive(false);	
			break;
			
			
			case "BUTTON_LEVEL_1_DESERT_2D":
				BaseMenuWindow.SetActive(false);
				// Each level case activates its course window before tinting, because the tag
				// search in setScrollButtColor only returns active objects; the 2D desert uses its
				// own window.
				chooseLevelWindow_2D.SetActive(true);
				setScrollButtColor("BUTTON_LEVEL_1_DESERT_2D");
				BBStaticVariable.levelToLoad = "desert_2d";
				BBStaticVariable.currentLevelNAME_Code = 1;
			    BBStaticVariable.currentLevelCourseIS_2D = true;
			
				
				
				if(HelpWindows)
			       HelpWindows.SetActive(false);
			break;
			
			
			
			
			case "BUTTON_CUSTOMIZE_AVATAR":
				BaseMenuWindow.SetActive(false);
				GameObject.Find("SetAvatarController").SendMessage("startSetAvatar");
			
				if(HelpWindows)
			       HelpWindows.SetActive(false);
			break;
			
			case "BUTTON_RANKING":
				BaseMenuWindow.SetActive(false);
				rankingWindow.SetActive(true);
				
				if(HelpWindows)
			       HelpWindows.SetActive(false);
			break;
			
			case "BUTTON_ShowJumping_1":
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.showjumping");
			break;
			
			case "BUTTON_ShowJumping_2":
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ShowJumping2D");
			break;
			
			case "BUTTON_GPlayService":
				BaseMenuWindow.SetActive(false);
				GPlayServiceWindow.SetActive(true);
			    // Hands the main menu window to the Play Games panel.
			    GPlayServiceWindow.GetComponent<BBGPlayGameControl>().mainMenuWindow = BaseMenuWindow;
			break;
			
			case "BUTTON_GPlayClose":
				BaseMenuWindow.SetActive(true);
				GPlayServiceWindow.SetActive(false);
			break;
			
			case "BUTTON_HELP":
				if(HelpWindows.activeSelf)
				{
					HelpWindows.SetActive(false);
				}
				else
				{
					HelpWindows.SetActive(true);
				}
			break;
			
			case "BUTTON_TOURNAMENT":
			   // Goes through BBLoadlevel so levelToLoad becomes torneo before the loading scene.
			   BBStaticVariable.BBLoadlevel("torneo");
		   break;
			
			
		}
	}
	
	void gotDoneCustomize()
	{
       // Shows the main menu again after BUTTON_CUSTOMIZE_AVATAR hid it.
       BaseMenuWindow.SetActive(true);		
	}
	
	void setScrollButtColor(string buttName)
	{
		// Every active object tagged scrollButtons must be named with an integer course number, or
		// int.Parse throws.
		GameObject[] buttonFromMenu = GameObject.FindGameObjectsWithTag("scrollButtons");
		int lev = 0;
		int cour = 0;
		int isDone = 0;
		
		switch (buttName) {
			case "BUTTON_LEVEL_1_DESERT":
			lev = 1;
			foreach (GameObject level in buttonFromMenu) 
			{
				cour = int.Parse(level.name);
				// Key format is level_done_<level>_<course>; e.g. village course 3 reads
				// level_done_2_3, and a stored 1 marks it done. Missing keys read as 0.
				isDone = PlayerPrefs.GetInt("level_done_" + lev.ToString() + "_" + cour.ToString());
				if(isDone == 1)
				{
					// Buttons are only ever turned green here, never reset to another color.
					level.GetComponent<UISprite>().color = Color.green;	
				}
			}
			break;
			
			case "BUTTON_LEVEL_1_VILLAGE":
			lev = 2;
			foreach (GameObject level in buttonFromMenu) 
			{
				cour = int.Parse(level.name);
				isDone = PlayerPrefs.GetInt("level_done_" + lev.ToString() + "_" + cour.ToString());
				if(isDone == 1)
				{
					level.GetComponent<UISprite>().color = Color.green;	
				}
			}
			break;
			
			case "BUTTON_LEVEL_1_DESERT_2D":
			lev = 1;
			foreach (GameObject level in buttonFromMenu) 
			{
				cour = int.Parse(level.name);
				// 2D progress adds a _2d suffix, e.g. level_done_1_2_2d for desert 2D course 2.
				isDone = PlayerPrefs.GetInt("level_done_" + lev.ToString() + "_" + cour.ToString() + "_2d");
				if(isDone == 1)
				{
					level.GetComponent<UISprite>().color = Color.green;	
				}
			}
			break;
			
		}
	}
	
}
