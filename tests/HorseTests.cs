/*
 * Tests of the horse scene: each test loads it through Host, drives it with console commands
 * (prefs, waits, keys, axes, tilts, hits and messages) and then reads components found by object
 * name, such as textures, labels, speeds, animation clips and time scale. Horse and Texture look
 * the objects up on every call, so they always see the scene loaded last.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class HorseTests : GameTest
{
	static BBHorseController Horse => Get<BBHorseController>("Player");
	/// <summary>
	/// Gives the name of the main texture on the named mesh's material, so tests can check which
	/// picture was chosen without comparing images.
	/// </summary>
	static string Texture(string mesh) => Get<SkinnedMeshRenderer>(mesh).material.mainTexture.name;

	[Fact]
	public void Custom_pictures_come_from_the_server_and_a_missing_one_falls_back_to_the_named_texture()
	{
		// Pictures is the folder the in-process server serves GET requests from by file name, so
		// these files are what the scene can download; the content does not matter, as only the
		// texture name is checked.
		File.WriteAllText(Path.Combine(Pictures, "abc_horse.jpg"), "jpg");
		File.WriteAllText(Path.Combine(Pictures, "abc_sadle.jpg"), "jpg");
		Host.LoadScene("horse");
		// The file names above begin with the uniqueIdentifier pref set here, abc, and the three
		// Success prefs are set before the scene's first 0.1 s runs.
		Run("pref string currentHORSE BANDIT", "pref string currentJOCKER RYAN", "pref string uniqueIdentifier abc",
			"pref int savedHORSESuccess 1", "pref int savedJOKEYSuccess 1", "pref int savedSADLESuccess 1", "wait 0.1");
		Assert.Equal("abc_horse.jpg", Texture("HorseMesh"));
		// No jockey picture was written to the server, so the jockey mesh keeps a named texture
		// while horse and saddle take the downloaded ones.
		Assert.Equal("jockey_2", Texture("JockeyMesh"));
		Assert.Equal("abc_sadle.jpg", Texture("Sadle1"));
		Assert.Equal("BANDIT", Text("LabelHorseName"));
		Assert.Equal("RYAN", Text("LabelJockeyName"));
	}

	[Fact]
	public void Gallop_jump_on_board_and_tilt_turning_without_the_turn_buttons()
	{
		Host.LoadScene("horse");
		Run("pref int wantUseTiltToRotate 1", "wait 0.1", "key 3", "axis Vertical 1", "wait 0.5", "tilt 0.5", "wait 0.5");
		Assert.False(Active("ButtonDX"));
		Assert.False(Active("ButtonSX"));
		// A 0.5 tilt for half a second has turned the horse to 10 degrees, compared to one decimal
		// place.
		Assert.Equal(10f, Horse.transform.eulerAngles.y, 1);
		Assert.Equal(2, Get<BBsoundController>("MainCamera").horseState);
		Run("key space", "wait 0.1");
		Assert.Equal("jump", Host.CurrentClip(Get<Animation>("Player")));
		// The jump runs in slow motion at 0.6 with the on-board camera; two seconds later both are
		// back to normal.
		Assert.Equal(0.6f, Time.timeScale);
		Assert.True(Active("CameraOnBoard_1"));
		Assert.Equal(3, Get<BBsoundController>("MainCamera").horseState);
		Run("wait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active("CameraOnBoard_1"));
		Assert.True(Get<Camera>("MainCamera").enabled);
	}

	[Fact]
	public void A_knocked_bar_slows_the_gallop_for_six_seconds()
	{
		PlayerPrefs.SetString("currentHORSE", "SUGAR");
		PlayerPrefs.SetInt("SUGAR_TRAIN_Level", 200);
		Host.LoadScene("horse");
		Run("wait 0.1", "key 3", "axis Vertical 1", "wait 0.5");
		// With SUGAR at training level 200 the gallop speed is 7; a knocked bar lowers it to 5 and
		// turns the penalty sprite red until six seconds have passed.
		Assert.Equal(7f, Horse.speedGallop);
		Run("hit Obstacle_1");
		Assert.Equal(5f, Horse.speedGallop);
		Assert.Equal(Color.red, Get<UISprite>("SpritePenalityInfo").color);
		Run("wait 6");
		Assert.Equal(7f, Horse.speedGallop);
		Assert.Equal(Color.green, Get<UISprite>("SpritePenalityInfo").color);
	}

	[Fact]
	public void Messages_stop_the_horse_find_the_skill_texture_and_set_the_horse_texture()
	{
		Host.LoadScene("horse");
		// canMoveControl false is sent before the wait, so the horse is already held still when z
		// is read and stays at that z, idle.
		Run("pref int skillValue 2", "wait 0.1", "key 3", "axis Vertical 1", "message Player canMoveControl false", "wait 0.5");
		float z = Horse.transform.position.z;
		Run("wait 0.5");
		Assert.Equal(z, Horse.transform.position.z);
		Assert.Equal(BBHorseController.HorseState.idle, Horse.horseState);
		Run("message Player canMoveControl true", "wait 0.5");
		Assert.True(Horse.transform.position.z > z);
		// skillValue is 2, but the skill texture stays empty until the messages below; APACHE then
		// gives horse_3 on the horse mesh.
		Assert.Null(Get<UITexture>("TextureSKILL").mainTexture);
		Run("message Player setCameraFollowEsternal @MainCamera", "message Player gotMessageSetTextureHorse APACHE");
		Assert.Equal("skill_2", Get<UITexture>("TextureSKILL").mainTexture.name);
		Assert.Equal("horse_3", Texture("HorseMesh"));
	}
}
