/*
 * Tests of the MainMenu scene: Menu stores a nickname, loads the scene and lets its start-up
 * scripts run for a tenth of a second, and then each test drives buttons and messages through the
 * console. Results are read from BBStaticVariable, PlayerPrefs, QualitySettings and from which
 * windows are active, all put back by GameTest before each test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	void Menu(string nickname = "Rider")
	{
		// Null leaves the nickname pref unset, for the theory case with no nickname at all.
		if (nickname != null) PlayerPrefs.SetString("PlayerNickName", nickname);
		Host.LoadScene("MainMenu");
		Run("wait 0.1");
	}

	[Fact]
	public void Saved_settings_are_applied_at_start()
	{
		// The settings are stored as strings and read back as quality 3, turn-at 0.3 and turn
		// speed 40; the gyroscope pref is an int, where 0 means off.
		PlayerPrefs.SetString("qualityValue", "3");
		PlayerPrefs.SetString("turnAtValue", "0.3");
		PlayerPrefs.SetString("turnSpeedValue", "40");
		PlayerPrefs.SetInt("useGyroscope", 0);
		Menu();
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(0.3f, BBStaticVariable.turnAtValue);
		Assert.Equal(40f, BBStaticVariable.turnSpeedValue);
		Assert.False(BBStaticVariable.useGyroscope);
		// Start-up also saves the device id and sets disableFPS to 1 and the useTESTDb key.
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("MY_UNIQUE_IDENTIFIER"));
		Assert.Equal(1, PlayerPrefs.GetInt("disableFPS"));
		Assert.True(PlayerPrefs.HasKey("useTESTDb"));
		Assert.False(Active("helpButton"));
		Assert.Null(Host.FindAny("HelpWindows"));
		// a number the console cannot read is reported, and the console goes on
		Assert.Equal("not a number: wait 2s" + Environment.NewLine, Run("wait 2s"));
	}

	[Fact]
	public void Without_saved_settings_quality_is_1_and_the_gyroscope_on()
	{
		// Quality 4 and gyroscope off are set first, so results of 1 and true show that the menu
		// applied its defaults instead of keeping these values.
		QualitySettings.SetQualityLevel(4);
		BBStaticVariable.useGyroscope = false;
		Menu();
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.True(BBStaticVariable.useGyroscope);
	}

	/// <summary>
	/// A nickname such as Anonymous12 counts as no nickname: the menu stays hidden and the nickname
	/// check is shown.
	/// </summary>
	[Theory]
	[InlineData(null, false)]
	[InlineData("Anonymous12", false)]
	[InlineData("Rider", true)]
	public void A_nickname_is_needed_for_the_menu(string nickname, bool menuShown)
	{
		Menu(nickname);
		Assert.Equal(menuShown, Active("BaseMenuWindow"));
		Assert.Equal(!menuShown, Active("checkForNickname"));
	}

	[Fact]
	public void Settings_widgets_change_only_offered_values()
	{
		Menu();
		// 20, 0.4 and quality 2 are values the widgets offer, so they are taken.
		Run("message GameController setTurnSpeedValue 20", "message GameController setTurnAtValue 0.4", "message GameController setQuality 2");
		Assert.Equal(20f, BBStaticVariable.turnSpeedValue);
		Assert.Equal(0.4f, BBStaticVariable.turnAtValue);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		// 25 and 0.25 are not offered, so the values from the line above stay.
		Run("message GameController setTurnSpeedValue 25", "message GameController setTurnAtValue 0.25");
		Assert.Equal(20f, BBStaticVariable.turnSpeedValue);
		Assert.Equal(0.4f, BBStaticVariable.turnAtValue);
		// The gyroscope starts on with no saved pref, so one click turns it off.
		Run("click ToggleGyroscope");
		Assert.False(BBStaticVariable.useGyroscope);
	}

	[Fact]
	public void Village_button_opens_the_course_chooser()
	{
		Menu();
		Run("click BUTTON_LEVEL_1_VILLAGE");
		Assert.True(Active("chooseLevelWindow"));
		Assert.False(Active("BaseMenuWindow"));
		// The village has level name code 2; the desert has 1, as the race tables level_1_x and
		// level_2_x use.
		Assert.Equal("village", BBStaticVariable.levelToLoad);
		Assert.Equal(2, BBStaticVariable.currentLevelNAME_Code);
	}

	[Fact]
	public void The_2D_chooser_colours_only_the_courses_done_in_2D()
	{
		// Course 2 is done in 2D and course 3 only in 3D, so in the 2D chooser only course 2 turns
		// green and course 3 stays white.
		PlayerPrefs.SetInt("level_done_1_2_2d", 1);
		PlayerPrefs.SetInt("level_done_1_3", 1);
		Menu();
		Run("click BUTTON_LEVEL_1_DESERT_2D");
		Assert.True(Active("chooseLevelWindow_2D"));
		Assert.False(Active("chooseLevelWindow"));
		Assert.True(BBStaticVariable.currentLevelCourseIS_2D);
		Assert.Equal("desert_2d", BBStaticVariable.levelToLoad);
		Assert.Equal(Color.green, Get<UISprite>("chooseLevelWindow_2D/2").color);
		Assert.Equal(Color.white, Get<UISprite>("chooseLevelWindow_2D/3").color);
	}

	[Fact]
	public void A_course_loads_the_chosen_level_through_loading()
	{
		Menu();
		// Picking course 4 first loads the loading scene, which then moves on to the desert after
		// a tenth of a second.
		Run("click BUTTON_LEVEL_1_DESERT", "click 4");
		Assert.Equal(4, BBStaticVariable.currentLevelCourse);
		Assert.Equal("loading", Host.SceneName);
		Run("wait 0.1");
		Assert.Equal("desert", Host.SceneName);
	}

	[Fact]
	public void Customise_the_avatar()
	{
		Menu();
		Run("click BUTTON_CUSTOMIZE_AVATAR", "click ArabianHORSERazzaSelected");
		Assert.True(Active("CustomizeWindow"));
		Assert.Equal("ARAB", PlayerPrefs.GetString("HORSE_RAZZA_SELECTED"));
		Assert.True(Active("SpriteArabianSelected"));
		Assert.False(Active("SpriteHanoverianSelected"));
		// One horse click gives colour 1; two jockey clicks give jockey_2, and a third wraps back
		// to 0, so the jockey list has three colours.
		Run("click ArabianHORSEChangeColor", "click ArabianJOKEYChangeColor", "click ArabianJOKEYChangeColor");
		Assert.Equal("arabian_1", Get<SkinnedMeshRenderer>("ArabianHorse").material.mainTexture.name);
		Assert.Equal(1, PlayerPrefs.GetInt("HORSE_COLOR_CODE"));
		Assert.Equal("jockey_2", Get<SkinnedMeshRenderer>("ArabianJockey").material.mainTexture.name);
		Run("click ArabianJOKEYChangeColor");
		Assert.Equal(0, PlayerPrefs.GetInt("JOKEY_COLOR_CODE"));
		Run("click ChangeColorSET_DONE");
		Assert.False(Active("CustomizeWindow"));
		Assert.True(Active("BaseMenuWindow"));

		// the breeds share one colour index: past the last colour of a breed with fewer colours it wraps to 0
		Host.LoadScene("MainMenu");
		// The Arabian list is cut to three textures right after the load, so the index that the
		// Hanoverian clicks leave is past its end and the Arabian click wraps it to 0.
		Array.Resize(ref Get<BBSetAvatarController>("SetAvatarController").arabianTexutureList, 3);
		Run("wait 0.1", "click BUTTON_CUSTOMIZE_AVATAR", "click HanoverianHORSERazzaSelected");
		Run("click HanoverianHORSEChangeColor", "click HanoverianHORSEChangeColor", "click HanoverianHORSEChangeColor", "click ArabianHORSEChangeColor");
		Assert.Equal("arabian_0", Get<SkinnedMeshRenderer>("ArabianHorse").material.mainTexture.name);
		Assert.Equal(0, PlayerPrefs.GetInt("HORSE_COLOR_CODE"));
	}

	[Fact]
	public void Other_menu_buttons()
	{
		Menu();
		// Printed catches standard output, where the store button writes its OpenURL line.
		Assert.Equal("OpenURL https://play.google.com/store/apps/details?id=com.example.showjumping\n",
			Printed(() => Run("click BUTTON_ShowJumping_1")));
		Run("click BUTTON_GPlayService");
		Assert.True(Active("GPlayServiceWindow"));
		Assert.Same(Host.FindAny("BaseMenuWindow"), Get<BBGPlayGameControl>("GPlayServiceWindow").mainMenuWindow);
		Run("click BUTTON_GPlayClose");
		Assert.False(Active("GPlayServiceWindow"));
		Run("click BUTTON_RANKING");
		Assert.True(Active("rankingWindow"));
		// The menu is loaded again because the ranking window has replaced the base menu, whose
		// tournament button then opens the torneo scene.
		Menu();
		Run("click BUTTON_TOURNAMENT", "wait 0.1");
		Assert.Equal("torneo", Host.SceneName);
	}

	[Fact]
	public void Play_games_window_signs_in_and_shows_the_screens()
	{
		Menu();
		Run("click BUTTON_GPlayService", "click BUTTON_GPlayRanking");
		// Before sign-in the window shows the not-logged label; after six seconds it is signed in,
		// the login button is hidden, and the log holds a line with failed in it.
		Assert.True(Active("LabelNotLoggedGPlay"));
		Assert.False(Active("GPlayGrid"));
		Run("wait 6");
		Assert.False(Active("LabelNotLoggedGPlay"));
		Assert.True(Active("GPlayGrid"));
		Assert.True(PlayGameServices.isSignedIn());
		Assert.False(Active("ButtonGPlayLogin"));
		Assert.Contains("failed", string.Join("\n", Host.Log).ToLowerInvariant());
		// A score sent straight to Play Games appears in the printed leaderboards screen as LB=42.
		PlayGameServices.submitScore("LB", 42, "");
		string screens = Printed(() => Run("click BUTTON_GPlayRanking", "click BUTTON_GPlayResults", "click BUTTON_GPlayShare"));
		Assert.Equal("leaderboards: LB=42\nachievements:\nshare: Hello let's play Show Jumping! http://www.gamestudio.example\n", screens);
	}

	[Fact]
	public void Button_messages_follow_trigger_target_and_enabled()
	{
		Menu();
		GameObject controller = Host.FindAny("GameController");
		BBUIButtonMessage message = Get<BBUIButtonMessage>("BUTTON_RANKING");
		Assert.Same(controller, message.target);

		// With OnRelease a full click still opens the ranking, a press alone does not, and a
		// disabled message ignores the release.
		message.trigger = BBUIButtonMessage.Trigger.OnRelease;
		Run("click BUTTON_RANKING");
		Assert.True(Active("rankingWindow"));
		Run("deactivate rankingWindow", "activate BaseMenuWindow", "press BUTTON_RANKING");
		Assert.False(Active("rankingWindow"));
		message.enabled = false;
		Run("release BUTTON_RANKING");
		Assert.False(Active("rankingWindow"));

		// a target that is not there yet is looked for again until it is
		Run("deactivate GameController", "deactivate chooseLevelWindow", "activate chooseLevelWindow");
		Assert.Null(Get<BBUIButtonMessage>("chooseLevelWindow/1").target);
		Run("activate GameController", "wait 0.3");
		Assert.Same(controller, Get<BBUIButtonMessage>("chooseLevelWindow/1").target);
	}
}
