/*
 * Holds game-wide settings and selections as static fields, so values chosen in the menu scene
 * survive scene loads. It also maps a level and course to Play Game Services achievement and
 * leaderboard IDs. Level code 1 is the desert and 2 the village, as getLevelNameByCode shows, and
 * the desert has 2D courses 1 to 5 beside 3D courses 1 to 7. setAchievementForLevel and
 * setLeaderboardForLevel pick an ID by level, 2D flag and course, then call the Prime31 plugin.
 * BBLoadlevel records the destination before switching to the loading scene.
 */
using UnityEngine;

public class BBStaticVariable  {
	/// <summary>
	/// Name of the scene to reach after the loading scene; set by BBLoadlevel and by the menu's
	/// level buttons.
	/// </summary>
	public static string levelToLoad                   = string.Empty;
    /// <summary>
    /// Display name; getLevelNameByCode produces the same strings from a level code.
    /// </summary>
    public static string currentLevelNAME              = "Desert";
	/// <summary>
	/// Level code as read by getLevelNameByCode: 1 desert, 2 village.
	/// </summary>
	public static int currentLevelNAME_Code            = 2;
	/// <summary>
	/// Course number set from the menu's numbered buttons, 1 to 10; the achievement and leaderboard
	/// lookups handle 1 to 7 only.
	/// </summary>
	public static int currentLevelCourse               = 7; 
	/// <summary>
	/// Restored by the menu from PlayerPrefs, where only 0.1, 0.2, 0.3 and 0.4 are accepted.
	/// </summary>
	public static float turnAtValue                    = 0.1f; 
	/// <summary>
	/// Likewise restored as one of 20, 30, 40 or 50; 30 stays when nothing is stored.
	/// </summary>
	public static float turnSpeedValue                 = 30f; 
	/// <summary>
	/// Defaults to true; the menu also treats a missing PlayerPrefs entry as on.
	/// </summary>
	public static bool  useGyroscope                   = true; 
	
	public static bool  isChating                      = false; 
	                                		

	/// <summary>
	/// Achievement IDs passed unchanged to PlayGameServices.unlockAchievement, one per level, mode
	/// and course.
	/// </summary>
	public static string achievementDesertCourse1      = "ACHIEVEMENT_ID_DESERT_COURSE_1";
	public static string achievementDesertCourse2      = "ACHIEVEMENT_ID_DESERT_COURSE_2";
	public static string achievementDesertCourse3      = "ACHIEVEMENT_ID_DESERT_COURSE_3";
	public static string achievementDesertCourse4      = "ACHIEVEMENT_ID_DESERT_COURSE_4";
	public static string achievementDesertCourse5      = "ACHIEVEMENT_ID_DESERT_COURSE_5";
	public static string achievementDesertCourse6      = "ACHIEVEMENT_ID_DESERT_COURSE_6";
	public static string achievementDesertCourse7      = "ACHIEVEMENT_ID_DESERT_COURSE_7";
	public static string achievementDesertCourse2d1    = "ACHIEVEMENT_ID_DESERT_COURSE_2D_1";
	public static string achievementDesertCourse2d2    = "ACHIEVEMENT_ID_DESERT_COURSE_2D_2";
	public static string achievementDesertCourse2d3    = "ACHIEVEMENT_ID_DESERT_COURSE_2D_3";
	public static string achievementDesertCourse2d4    = "ACHIEVEMENT_ID_DESERT_COURSE_2D_4";
	public static string achievementDesertCourse2d5    = "ACHIEVEMENT_ID_DESERT_COURSE_2D_5";
	public static string achievementVillageCourse1     = "ACHIEVEMENT_ID_VILLAGE_COURSE_1";
	public static string achievementVillageCourse2     = "ACHIEVEMENT_ID_VILLAGE_COURSE_2";
	public static string achievementVillageCourse3     = "ACHIEVEMENT_ID_VILLAGE_COURSE_3";
	public static string achievementVillageCourse4     = "ACHIEVEMENT_ID_VILLAGE_COURSE_4";
	public static string achievementVillageCourse5     = "ACHIEVEMENT_ID_VILLAGE_COURSE_5";
	public static string achievementVillageCourse6     = "ACHIEVEMENT_ID_VILLAGE_COURSE_6";
	public static string achievementVillageCourse7     = "ACHIEVEMENT_ID_VILLAGE_COURSE_7";
	
	
	/// <summary>
	/// Leaderboard IDs passed to PlayGameServices.submitScore with the same level, mode and course
	/// layout.
	/// </summary>
	public static string leaderboardDesertCourse1      = "LEADERBOARD_ID_DESERT_COURSE_1";
	public static string leaderboardDesertCourse2      = "LEADERBOARD_ID_DESERT_COURSE_2";
	public static string leaderboardDesertCourse3      = "LEADERBOARD_ID_DESERT_COURSE_3";
	public static string leaderboardDesertCourse4      = "LEADERBOARD_ID_DESERT_COURSE_4";
	public static string leaderboardDesertCourse5      = "LEADERBOARD_ID_DESERT_COURSE_5";
	public static string leaderboardDesertCourse6      = "LEADERBOARD_ID_DESERT_COURSE_6";
	public static string leaderboardDesertCourse7      = "LEADERBOARD_ID_DESERT_COURSE_7";
	public static string leaderboardDesertCourse2d1    = "LEADERBOARD_ID_DESERT_COURSE_2D_1";
	public static string leaderboardDesertCourse2d2    = "LEADERBOARD_ID_DESERT_COURSE_2D_2";
	public static string leaderboardDesertCourse2d3    = "LEADERBOARD_ID_DESERT_COURSE_2D_3";
	public static string leaderboardDesertCourse2d4    = "LEADERBOARD_ID_DESERT_COURSE_2D_4";
	public static string leaderboardDesertCourse2d5    = "LEADERBOARD_ID_DESERT_COURSE_2D_5";
	public static string leaderboardVillageCourse1     = "LEADERBOARD_ID_VILLAGE_COURSE_1";
	public static string leaderboardVillageCourse2     = "LEADERBOARD_ID_VILLAGE_COURSE_2";
	public static string leaderboardVillageCourse3     = "LEADERBOARD_ID_VILLAGE_COURSE_3";
	public static string leaderboardVillageCourse4     = "LEADERBOARD_ID_VILLAGE_COURSE_4";
	public static string leaderboardVillageCourse5     = "LEADERBOARD_ID_VILLAGE_COURSE_5";
	public static string leaderboardVillageCourse6     = "LEADERBOARD_ID_VILLAGE_COURSE_6";
	public static string leaderboardVillageCourse7     = "LEADERBOARD_ID_VILLAGE_COURSE_7";

	/// <summary>
	/// True after the desert 2D menu button is chosen, false after either 3D level button.
	/// </summary>
	public static bool currentLevelCourseIS_2D			= false;
    /// <summary>
    /// When true, the menu's numbered course buttons forward their choice to the ranking panel
    /// instead of loading a race.
    /// </summary>
    public static bool isRankingButtonCommand           = false;
	
	//ANIMAZIONI
	public const string ani_IDLE_FERMO			= "Idle03";
	public const string ani_IDLE_MUOVE_TESTA	= "Idle01";
	public const string ani_IDLE_GRATTA_CON_PIEDE = "Idle02";
	public const string ani_IDLE_IRREQUIETO		= "Idlle";
	public const string ani_DOPPIO_KICK_DIETRO	= "Attack01";
	public const string ani_WALK				= "Tarsus";
	public const string ani_GALLOP				= "Gallop";
	//ANIMAZIONI
	
	public static void setAchievementForLevel(int lev, int course,bool is2D)
	{
	    // Level 1 splits on is2D; level 2 ignores it. Any other level, or a course outside its
	    // table (2D 1 to 5, 3D 1 to 7), unlocks nothing. Example: lev 1, course 3, is2D true
	    // unlocks achievementDesertCourse2d3.
	    switch (lev) {
			
			case 1:
				if(is2D)
				{
					switch(course)
					{
						case 1:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse2d1, true);break;
				   	    case 2:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse2d2, true);break;
				   	    case 3:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse2d3, true);break;
				   	    case 4:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse2d4, true);break;
				   	    case 5:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse2d5, true);break;
					}
				}
				else
				{
					switch(course)
					{
						case 1:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse1, true);break;
				   	    case 2:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse2, true);break;
				   	    case 3:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse3, true);break;
				   	    case 4:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse4, true);break;
				   	    case 5:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse5, true);break;
				   	    case 6:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse6, true);break;
				   	    case 7:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementDesertCourse7, true);break;
					}
				}
			break;
			
			case 2:
			// The village has no 2D courses here, so is2D is not consulted.
			switch(course)
			{
				case 1:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementVillageCourse1, true);break;
			   	case 2:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementVillageCourse2, true);break;
			   	case 3:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementVillageCourse3, true);break;
			   	case 4:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementVillageCourse4, true);break;
			   	case 5:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementVillageCourse5, true);break;
			   	case 6:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementVillageCourse6, true);break;
			   	case 7:	PlayGameServices.unlockAchievement(BBStaticVariable.achievementVillageCourse7, true);break;
			}
			break;
		}
		
	}
	
	public static void setLeaderboardForLevel(int lev, int course,bool is2D ,int score)
	{
	      // Same dispatch as setAchievementForLevel, submitting score with an empty string as the
	      // last argument; e.g. lev 2, course 6 submits to leaderboardVillageCourse6. Unmatched
	      // inputs submit nothing.
	      switch (lev) {
			
			case 1:
				if(is2D)
				{
					switch(course)
					{
						// Course 6 or 7 with is2D true matches no case in this branch, so the
						// score is dropped.
						case 1:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse2d1,score,string.Empty);break;
				   	    case 2:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse2d2,score,string.Empty);break;
				   	    case 3:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse2d3,score,string.Empty);break;
				   	    case 4:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse2d4,score,string.Empty);break;
				   	    case 5:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse2d5,score,string.Empty);break;
					}
				}
				else
				{
					switch(course)
					{
						case 1:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse1,score,string.Empty);break;
				   	    case 2:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse2,score,string.Empty);break;
				   	    case 3:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse3,score,string.Empty);break;
				   	    case 4:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse4,score,string.Empty);break;
				   	    case 5:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse5,score,string.Empty);break;
				   	    case 6:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse6,score,string.Empty);break;
				   	    case 7:	PlayGameServices.submitScore(BBStaticVariable.leaderboardDesertCourse7,score,string.Empty);break;
					}
				}
			break;
			
			case 2:
			switch(course)
			{
				case 1:	PlayGameServices.submitScore(BBStaticVariable.leaderboardVillageCourse1,score,string.Empty);break;
			   	case 2:	PlayGameServices.submitScore(BBStaticVariable.leaderboardVillageCourse2,score,string.Empty);break;
			   	case 3:	PlayGameServices.submitScore(BBStaticVariable.leaderboardVillageCourse3,score,string.Empty);break;
			   	case 4:	PlayGameServices.submitScore(BBStaticVariable.leaderboardVillageCourse4,score,string.Empty);break;
			   	case 5:	PlayGameServices.submitScore(BBStaticVariable.leaderboardVillageCourse5,score,string.Empty);break;
			   	case 6:	PlayGameServices.submitScore(BBStaticVariable.leaderboardVillageCourse6,score,string.Empty);break;
			   	case 7:	PlayGameServices.submitScore(BBStaticVariable.leaderboardVillageCourse7,score,string.Empty);break;
			}
			break;
		}
		
	}
	
	public static string getLevelNameByCode(int code)
	{
	    // Any code other than 1 or 2, including 0, yields string.Empty.
	    switch (code) {
			case 1:
			return "Desert";
			
			case 2:
			return "Village";
			
			default:
				return string.Empty;
		}
		
		
	}
	
	/// <summary>
	/// Static fields survive Application.LoadLevel, so the destination stored here is still
	/// readable once the loading scene runs.
	/// </summary>
	public static void BBLoadlevel(string levToLoad)
	{
		levelToLoad = levToLoad;	
		Application.LoadLevel("loading");	
	}
	
}
