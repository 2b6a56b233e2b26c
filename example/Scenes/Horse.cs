// The horse scene: the horse controller BBHorseController on the Player, its camera, UI and one obstacle.
using UnityEngine;
using static Kit;

/// <summary>
/// Builds the horse scene's objects. The names given here are the ones the controllers later look
/// up with GameObject.Find.
/// </summary>
public static class HorseScene
{
	public static void Build()
	{
		// the Player: horse and jockey meshes, the saddle it finds by name, the on-board cameras a jump switches
		GameObject player = Obj("Player", tag: "Player").At(0, 0, -10);
		player.Add<CharacterController>();
		player.Add<Animation>();
		BBHorseController horse = player.Add<BBHorseController>();
		// Lets Start enable movement at once. Awake clears this again in any scene whose name
		// contains DUEDI.
		horse.setCanMoveAtStart = true;
		// The counts must cover the indexes used by the controller: horse textures up to 3, jockey
		// up to 2, and skill up to the skillValue pref.
		horse.horseTexture = Textures("horse", 4);
		horse.jockerTexture = Textures("jockey", 3);
		horse.skillTexture = Textures("skill", 4);
		// textureSkill is left empty: setCameraFollowEsternal finds TextureSKILL by name
		horse.horseMesh = Mesh("HorseMesh", player, horse.horseTexture[0]);
		horse.jockeyMesh = Mesh("JockeyMesh", player, horse.jockerTexture[0]);
		// The name must stay "Sadle1": the custom texture download finds the saddle by that name.
		Mesh("Sadle1", player, new Texture2D("sadle"));
		horse.cameraOnBoard_1 = Obj("CameraOnBoard_1", player, false);
		horse.cameraOnBoard_1.Add<Camera>();
		horse.cameraOnBoardEndRace = Obj("CameraOnBoardEndRace", player, false);
		horse.cameraOnBoardEndRace.Add<Camera>();

		// the follow camera with the hoof sounds
		MainCamera();

		// an obstacle ahead whose bar can be knocked
		GameObject obstacle = Obj("Obstacle_1", tag: "raceControlTrigger").At(0, 0, 10);
		obstacle.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(4, 2, 1); });
		obstacle.Add<raceRegularControl>(r => r.idNumber = 1);

		GameObject ui = Obj("UI Root");
		Obj("Camera", ui).Add<UICamera>();
		// Found by name in Start. An obstacle hit turns it red, and resetSpeed turns it green
		// again.
		Sprite("SpritePenalityInfo", ui).color = Color.green;
		horse.LabelHorsename = Label("LabelHorseName", ui);
		horse.LabelJockerName = Label("LabelJockeyName", ui);
		Tex("TextureSKILL", ui);

		// mobile controls: taps, and held buttons sending NAME on press and NAME_OUT on release
		foreach (string name in new[] { "JUMP", "WALK", "TROTTO", "GALOPPO" })
			AutoButton("Button" + name, ui, "Player", "mobileControl_" + name);
		foreach (string name in new[] { "DX", "SX", "FORWARD", "BACK" })
		{
			// BACK maps to mobileControl_BACK, without the GO_ prefix, to match the controller's
			// handler names.
			string function = name == "BACK" ? "mobileControl_BACK" : "mobileControl_GO_" + name;
			HeldButton("Button" + name, ui, "Player", function);
		}
	}
}
