// The race scenes desert, village and desert_2d, then the rules and error paths they rest on.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens a race scene straight from the statics the menu would set, skipping the menu,
/// and checks scores and replays on the in-process server.
/// </summary>
public class RaceTests : GameTest
{
	// what the menu sets for a course, then the race scene (the game-play info panel only when asked for)
	static void Race(string level, int course, bool info = false)
	{
		BBStaticVariable.levelToLoad = level;
		// Village is level code 2 and the others 1, which gives table names such as level_2_3 for
		// village course 3.
		BBStaticVariable.currentLevelNAME_Code = level == "village" ? 2 : 1;
		BBStaticVariable.currentLevelCourse = course;
		BBStaticVariable.currentLevelCourseIS_2D = level == "desert_2d";
		// 1 hides the game-play info panel, so only tests that ask for it have to close it first.
		PlayerPrefs.SetInt("dontShowGamePlayInfo", info ? 0 : 1);
		Host.LoadScene(level);
	}

	// the start button once shown, then a gallop forward
	void Start(double seconds) => Run("wait 6", "click ButtonSTART_RACE", "key 3", "axis Vertical 1", "wait " + seconds);

	/// <summary>
	/// Looked up by tag on each call, so it finds the horse of whichever breed and scene is loaded.
	/// </summary>
	static Transform Horse => GameObject.FindGameObjectWithTag("Player").transform;

	/// <summary>
	/// The server picks its endpoint from the last path segment only, so the host and folder here
	/// do not choose a different table.
	/// </summary>
	static string Call(string endpoint, params string[] fields) => Post("http://www.scores.example/showjumpingtwo/" + endpoint, fields);

	/// <summary>
	/// Gives the row with the lowest score as score:name:country:uniqueid, or ":::" when the table
	/// is empty.
	/// </summary>
	static string Best(string table) => Call("getBestScore.php", "mytable", table);

	static void Score(string table, string row)
	{
		string[] r = row.Split(':');
		// The server keeps one row per uniqueid and replaces it only with a lower score.
		Call("postScore_dinamic.php", "mytable", table, "score", r[0], "name", r[1], "country", r[2], "uniqueid", r[3]);
	}

	static WWW ReplayFile(string id, string table, string part, string body = null)
	{
		string url = "http://www.replayserver.example/showjumpingtwo/ES2.php?webfilename=" + id + "_" + table + "_" + part + ".txt";
		// With a body the replay part is posted and stored under its file name; without one it is
		// fetched, and a missing part gives a 404.
		return body == null ? new WWW(url) : new WWW(url, Encoding.UTF8.GetBytes(body));
	}

	// what the Play Games screens would show
	static string PlayGames() => Printed(() =>
	{
		PlayGameServices.showLeaderboards();
		PlayGameServices.showAchievements();
	});

	/// <summary>
	/// For example, 20 seconds with one knocked bar gives a total of 24.
	/// </summary>
	static string Good(int total) => "Good RACE\nScore : Seconds + (penalty x 4)\n" + total;

	[Fact]
	public void Set_up_names_the_course_shows_the_world_best_then_the_start_buttons()
	{
		Score("level_1_3", "25:Ace:IT:ace");
		foreach (string part in new[] { "POS", "QUA", "ANI", "JUM" })
			ReplayFile("ace", "level_1_3", part, part == "POS" ? "0 1 5" : part == "QUA" ? "0 0 0 1" : part == "ANI" ? "gallop" : "False");
		Race("desert", 3);
		Run("wait 0.1");
		Assert.Equal("Obstacle Courses\nDesert\nJumping Course\n3", Text("LabelLEVEL_INFO"));
		Assert.Equal("World Best : Ace - 25 - IT", Text("LabelBestData"));
		Assert.Equal("IT", Get<UITexture>("TextureWorldBest").mainTexture.name);
		// The start buttons stay hidden for the first seconds and are shown by seven.
		Assert.False(Active("ButtonSTART_RACE"));
		Run("wait 7");
		Assert.True(Active("ButtonSTART_RACE"));
		Assert.True(Active("ButtonPLAY_BEST_PLAYER"));
		Assert.False(Active("LabelPLEASE_WAIT"));
	}

	[Fact]
	public void Race_buttons_do_nothing_until_the_game_play_info_is_closed()
	{
		Race("desert", 1, info: true);
		// While the info panel is open the start click does nothing; after closing it, the same
		// click starts the race.
		Run("wait 6", "click ButtonSTART_RACE");
		Assert.True(Active("PanelShowInfo"));
		Assert.True(Active("BeforeStartWindow"));
		Run("click CLOSE_GAME_INFO", "click ButtonSTART_RACE");
		Assert.False(Active("PanelShowInfo"));
		Assert.False(Active("BeforeStartWindow"));
		Assert.True(Active("DuringGameWindow"));

		Race("desert", 1);
		Run("wait 0.1");
		Assert.False(Active("PanelShowInfo"));
	}

	[Fact]
	public void A_ride_in_order_with_a_knocked_bar_scores_seconds_plus_four_per_penalty()
	{
		PlayerPrefs.SetString("PlayerNickName", "Rider");
		Race("village", 3);
		Run("wait 6", "click ButtonSTART_RACE");
		Assert.Equal("OpenGate", Host.CurrentClip(Get<Animation>("Gate")));
		Run("key 3", "axis Vertical 1", "wait 3");
		Assert.True(Get<BBRecordingSystem>("RecordingSystem").recorData);
		Assert.NotEqual("0", Text("LabelSecondsCounter"));
		// One knocked bar adds one penalty, and twelve more seconds reach the finish.
		Run("hit Obstacle_2", "wait 12");
		// Four seconds per penalty, with one penalty here; the same total must appear in the
		// message, the table and the leaderboard.
		int total = int.Parse(Text("LabelSecondsCounter")) + 4;
		Assert.Equal("1", Text("LabelPenaltyCounter"));
		Assert.Equal(Good(total), Text("LabelMESSAGE_HIDE"));
		Assert.True(Active("AfterGameWindow"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_done_2_3"));
		// No countryCode pref is set, so the row carries XX.
		Assert.StartsWith(total + ":Rider:XX:", Best("level_2_3"));
		Assert.Contains("LEADERBOARD_ID_VILLAGE_COURSE_3=" + total, PlayGames());
		Assert.Contains("ACHIEVEMENT_ID_VILLAGE_COURSE_3", PlayGames());
	}

	[Fact]
	public void Keys_and_mobile_buttons_drive_the_horse_its_jumps_and_its_sound()
	{
		BBStaticVariable.useGyroscope = false;
		Race("desert", 7);
		Animation animation = Get<Animation>("PlayerHanoverian");
		AudioSource sound = Get<AudioSource>("MainCamera");
		// Gyroscope off shows the turn buttons; keys 1 and 2 and the gallop button switch walk,
		// trot and gallop with their sounds.
		Run("wait 0.5", "axis Vertical 1", "key 1", "wait 0.1");
		Assert.Equal("Tarsus", Host.CurrentClip(animation));
		Assert.Equal("horse_walk", sound.clip.name);
		Run("key 2");
		Assert.Equal("Trot", Host.CurrentClip(animation));
		Run("click ButtonGALLOP", "wait 0.1");
		Assert.Equal("Gallop", Host.CurrentClip(animation));
		Assert.Equal("horse_gallop", sound.clip.name);
		// One second of right turns about 30 degrees, and one second of the left button turns it
		// back near 0.
		Run("hold right", "wait 1", "let right");
		Assert.InRange(Horse.eulerAngles.y, 25f, 35f);
		Run("press ButtonSX", "wait 1", "release ButtonSX");
		Assert.InRange(Horse.eulerAngles.y, 0f, 5f);

		Run("click ButtonJUMP");
		Assert.Equal("Jump", Host.CurrentClip(animation));
		Assert.Equal(0.6f, Time.timeScale);
		Assert.True(Active("CameraOnBoard"));
		Assert.False(Get<Camera>("MainCamera").enabled);
		Run("wait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active("CameraOnBoard"));

		// with the gyroscope setting the turn buttons are hidden and a tilt past turnAtValue turns
		BBStaticVariable.useGyroscope = true;
		Race("desert", 7);
		animation = Get<Animation>("PlayerHanoverian");
		Run("axis Vertical 0", "wait 0.5");
		Assert.False(Active("MobileButtonsHorizontal"));
		// A 0.05 tilt stays under turnAtValue and does not turn; 0.3 goes past it and turns about
		// 30 degrees in a second.
		Run("press ButtonFORWARD", "tilt 0.05", "wait 1");
		Assert.InRange(Horse.eulerAngles.y, 0f, 0.01f);
		Run("tilt 0.3", "wait 1", "release ButtonFORWARD", "tilt 0", "key space");
		Assert.InRange(Horse.eulerAngles.y, 25f, 35f);
		// Space after stopping gives Attack01; the slow motion is still on two seconds later and
		// over after four.
		Assert.Equal("Attack01", Host.CurrentClip(animation));
		Run("wait 2");
		Assert.Equal(0.6f, Time.timeScale);
		Run("wait 2");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void A_world_best_is_posted_with_its_replay_and_offered_in_the_next_race()
	{
		PlayerPrefs.SetString("PlayerNickName", "Rider");
		Race("desert", 3);
		// The table is empty, so any finished ride is the world record.
		Start(16);
		Assert.Equal("Congratulations you reached the world record!!!", Text("LabelBestData"));
		string score = Text("LabelSecondsCounter");
		float end = Horse.position.z;
		// Three seconds give the game time to post the score and upload the replay, which both
		// asserts then check.
		Run("wait 3");
		Assert.StartsWith(score + ":Rider:XX:" + SystemInfo.deviceUniqueIdentifier, Best("level_1_3"));
		Assert.Null(ReplayFile(SystemInfo.deviceUniqueIdentifier, "level_1_3", "POS").error);

		Run("axis Vertical 0");
		Race("desert", 3);
		Run("wait 7");
		Assert.Equal("World Best : Rider - " + score + " - XX", Text("LabelBestData"));
		Run("click ButtonPLAY_BEST_PLAYER", "wait 5");
		// Playing the best replays the recorded ride: partway along after five seconds and at the
		// recorded end z, to three places, once it ends.
		Assert.InRange(Horse.position.z, 10f, 40f);
		Run("wait 12");
		Assert.Equal(end, Horse.position.z, 3);
		Assert.True(Active("ButtonOK_GOTOMAIN_MENU"));

		// a world best whose replay cannot be uploaded still brings back the menu button
		Score("level_2_3", "99:Ace:IT:ace");
		Race("village", 3);
		Start(14);
		for (int i = 0; i < 30 && Text("LabelMESSAGE_HIDE") == ""; i++) Run("wait 0.1");
		Assert.False(Active("ButtonGO_TO_MENU"));
		ServerDown();
		Run("wait 3");
		Assert.True(Active("ButtonGO_TO_MENU"));
	}

	[Fact]
	public void Replay_of_the_race_reaches_the_finish_and_shows_OK_without_a_new_score()
	{
		Race("desert", 2);
		Start(12);
		float end = Horse.position.z;
		// Replaying one's own race puts the horse back behind the start and ends at the same z,
		// with no end message and no after-game window.
		Run("axis Vertical 0", "click ButtonREPLAY_RACE");
		Assert.False(Active("ButtonOK_GOTOMAIN_MENU"));
		Assert.False(Active("AfterGameWindow"));
		Assert.True(Horse.position.z < 0);
		Run("wait 12");
		Assert.Equal(end, Horse.position.z, 3);
		Assert.True(Active("ButtonOK_GOTOMAIN_MENU"));
		Assert.Equal("", Text("LabelMESSAGE_HIDE"));
	}

	[Fact]
	public void Pause_stops_time_and_counter_and_the_menu_button_or_escape_leave()
	{
		Race("desert", 7);
		Start(4);
		// Pause sets the time scale to 0, so the counter and the horse stay unchanged through the
		// three-second wait; a second click resumes.
		Run("click ButtonPAUSE");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("LabelGamePaused"));
		string seconds = Text("LabelSecondsCounter");
		float z = Horse.position.z;
		Run("wait 3");
		Assert.Equal(seconds, Text("LabelSecondsCounter"));
		Assert.Equal(z, Horse.position.z);
		Run("click ButtonPAUSE");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active("LabelGamePaused"));
		Run("click ButtonMAIN_MENU", "wait 0.1");
		Assert.Equal("MainMenu", Host.SceneName);

		Race("village", 7);
		// Escape leaves the race for the menu, as the menu button does.
		Run("wait 0.1", "key escape", "wait 0.1");
		Assert.Equal("MainMenu", Host.SceneName);
	}

	[Fact]
	public void The_2D_race_gallops_by_itself_without_turning_and_scores_in_the_2D_table()
	{
		PlayerPrefs.SetString("PlayerNickName", "Rider");
		Race("desert_2d", 3);
		Run("wait 6");
		// The 2D race hides the turn buttons and starts the horse at z -10; holding right does not
		// turn it, and space neither jumps nor slows time.
		Assert.Equal("Obstacle Courses\nDesert\nJumping Course\n3 (2D mode)", Text("LabelLEVEL_INFO"));
		Assert.False(Active("MobileButtonsSX"));
		Assert.False(Active("MobileButtonsHorizontal"));
		Assert.Equal(-10f, Horse.position.z);
		Run("click ButtonSTART_RACE", "hold right", "wait 3");
		Assert.True(Horse.position.z > 5);
		Assert.Equal(0f, Horse.eulerAngles.y);
		Run("key space");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Gallop", Host.CurrentClip(Get<Animation>("PlayerHanoverian")));
		Run("wait 12");
		int total = int.Parse(Text("LabelSecondsCounter"));
		Assert.Equal(Good(total), Text("LabelMESSAGE_HIDE"));
		// The score goes only to the 2D table; the 3D table of the same course stays empty.
		Assert.StartsWith(total + ":Rider:", Best("level_1_3_2d"));
		Assert.Equal(":::", Best("level_1_3"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_done_1_3_2d"));
		Assert.Contains("LEADERBOARD_ID_DESERT_COURSE_2D_3=" + total, PlayGames());
		Assert.Contains("ACHIEVEMENT_ID_DESERT_COURSE_2D_3", PlayGames());
	}

	[Fact]
	public void The_saved_breed_rides_with_the_saved_colours()
	{
		PlayerPrefs.SetString("HORSE_RAZZA_SELECTED", "ARAB");
		PlayerPrefs.SetInt("HORSE_COLOR_CODE", 2);
		PlayerPrefs.SetInt("JOKEY_COLOR_CODE", 1);
		Race("village", 1);
		Run("wait 0.1");
		Assert.True(Active("PlayerArabian"));
		Assert.False(Active("PlayerHanoverian"));
		// ARAB with colours 2 and 1 shows the Arabian rider, with arabian_2 and jockey_1.
		Assert.Equal("arabian_2", Get<SkinnedMeshRenderer>("PlayerArabian/HorseMesh").material.mainTexture.name);
		Assert.Equal("jockey_1", Get<SkinnedMeshRenderer>("PlayerArabian/JockeyMesh").material.mainTexture.name);
	}

	[Fact]
	public void The_flag_shows_the_country_two_seconds_after_the_start()
	{
		PlayerPrefs.SetString("countryCode", "IT");
		Race("desert", 1);
		Run("wait 1.5");
		// The flag is still empty at 1.5 s and shows the country at 2.5 s; XX shows the NULL
		// texture.
		Assert.Null(Get<MeshRenderer>("PersonalFlag").material.mainTexture);
		Run("wait 1");
		Assert.Equal("IT", Get<MeshRenderer>("PersonalFlag").material.mainTexture.name);

		PlayerPrefs.SetString("countryCode", "XX");
		Race("desert", 1);
		Run("wait 2.5");
		Assert.Equal("NULL", Get<MeshRenderer>("PersonalFlag").material.mainTexture.name);
	}

	[Fact]
	public void Server_down_shows_the_error_and_the_start_button_at_once()
	{
		ServerDown();
		Race("desert", 1);
		Run("wait 0.1");
		// With the server down the error is shown at once, and the start button appears without
		// the usual wait, but the best-player button never does.
		Assert.Equal("[ERROR]Can't get world best Data", Text("LabelBestData"));
		Assert.True(Active("ButtonSTART_RACE"));
		Run("wait 6");
		Assert.True(Active("ButtonSTART_RACE"));
		Assert.False(Active("ButtonPLAY_BEST_PLAYER"));
	}

	[Fact]
	public void A_missed_obstacle_makes_an_invalid_race_with_no_score()
	{
		PlayerPrefs.SetString("PlayerNickName", "Rider");
		Race("desert", 3);
		Start(3);
		// round obstacle 1, beside the course
		Horse.position = new Vector3(15, 1, Horse.position.z);
		Run("wait 3");
		Horse.position = new Vector3(0, 1, Horse.position.z);
		Run("wait 3");
		Assert.Equal("INVALID RACE", Text("LabelMESSAGE_HIDE"));
		Run("wait 8");
		// The first message gives only INVALID RACE; eight seconds later the reason follows, and
		// no score or done flag is saved.
		Assert.Equal("INVALID RACE\nSome Obstacle Missed", Text("LabelMESSAGE_HIDE"));
		Assert.True(Active("ButtonOK_GOTOMAIN_MENU"));
		Assert.Equal(":::", Best("level_1_3"));
		Assert.Equal(0, PlayerPrefs.GetInt("level_done_1_3"));
	}

	[Fact]
	public void A_world_best_without_replay_files_is_deleted_and_only_START_is_offered()
	{
		// Ghost's row has no replay parts on the server; after the wait the row is gone from the
		// table and only START is offered.
		Score("level_1_1", "20:Ghost:IT:ghost");
		Race("desert", 1);
		Run("wait 0.1");
		Assert.Equal("World Best : Ghost - 20 - IT", Text("LabelBestData"));
		Run("wait 7");
		Assert.True(Active("ButtonSTART_RACE"));
		Assert.False(Active("ButtonPLAY_BEST_PLAYER"));
		Assert.Equal(":::", Best("level_1_1"));
	}
}
