// The race scenes desert, village and desert_2d as the game's scenes hold them: the race controllers, both horses, the camera,
// the recording system, the start and finish lines, each course's obstacles and the NGUI windows and buttons they use.
using UnityEngine;
using static Kit;

public static class RaceScene
{
	// wide and deep enough that a horse moving 0.1 m a frame cannot skip a line or an obstacle
	static readonly Vector3 TriggerSize = new Vector3(20, 10, 2);

	public static void Build(string level)
	{
		bool is2D = level == "desert_2d";
		int courses = is2D ? 5 : 7;

		// the GameController first and the recording system after it: the controller's Start shows the horse that the
		// recording system's Start looks for
		GameObject controller = Obj("GameController", tag: "GameController");
		BBGameController game = controller.Add<BBGameController>(g => g.is2DRACE = is2D);
		controller.Add<BBPostScore>();
		controller.Add<BBTorneoControllerOnGameController>();
		game.recordingSystem = Obj("RecordingSystem");
		game.recordingSystem.Add<BBRecordingSystem>();

		GameObject cameraObj = MainCamera();
		Camera mainCamera = cameraObj.GetComponent<Camera>();
		BBsoundController sound = cameraObj.GetComponent<BBsoundController>();

		// the course: start line, gates, and for each course n its path (with the finish line) and its obstacles' prefab
		GameObject course = Obj("Course");
		Line("StartLine", course, 0, true);
		if (!is2D)
		{
			game.openGateAni = Obj("Gate", course).At(0, 0, -3).Add<Animation>();
			game.openGateRitornoAni = Obj("GateRitorno", course).At(0, 0, -3).Add<Animation>();
		}
		game.percorsoLevelList = new GameObject[courses + 1];
		game.obstacleLevelList = new GameObject[courses + 1];
		for (int n = 0; n <= courses; n++)
		{
			game.percorsoLevelList[n] = Obj("Percorso_" + n, course, false);
			Line("FinishLine", game.percorsoLevelList[n], 20 * (n + 1), false);
			game.obstacleLevelList[n] = Obstacles(n);
		}
		GameObject flag = Obj("PersonalFlag", course).At(12, 4, 0);
		MeshRenderer flagRenderer = flag.Add<MeshRenderer>();
		flag.Add<BBSetPersonalFlag>(f => f.personalFlag = flagRenderer);

		GameObject ui = Obj("UI Root");
		Obj("Camera", ui).Add<UICamera>();

		// always shown: the world best (also read after the race), messages, the main-menu button
		GameObject top = Obj("TopBar", ui);
		Label("LabelBestData", top);
		Tex("TextureWorldBest", top);
		game.LabelMESSAGE_HIDE = Label("LabelMESSAGE_HIDE", top);
		Label("LabelGamePaused", top, "PAUSED");
		game.LabelISTournamentRACE = Label("LabelISTournamentRACE", top, "Tournament race", false).gameObject;
		game.goToMenuButton = Button("ButtonGO_TO_MENU", top, controller, "gotMainMenuButton");

		GameObject windows = Obj("GameWindows", ui);
		GameObject before = Obj("BeforeStartWindow", windows);
		game.LabelLEVEL_INFO = Label("LabelLEVEL_INFO", before);
		Label("LabelPLEASE_WAIT", before, "Please wait...");
		game.ButtonSTART_RACE = Button("ButtonSTART_RACE", before, controller, "gotUIButtonClick");
		Button("ButtonPLAY_BEST_PLAYER", before, controller, "gotUIButtonClick");

		game.DuringGameWindow = Obj("DuringGameWindow", windows);
		game.LabelSecondsCounter = Label("LabelSecondsCounter", game.DuringGameWindow, "0");
		game.LabelPenaltyCounter = Label("LabelPenaltyCounter", game.DuringGameWindow, "0");
		Button("ButtonPAUSE", game.DuringGameWindow, controller, "gotPausedButton");
		Button("ButtonMAIN_MENU", game.DuringGameWindow, controller, "gotMainMenuButton");
		game.ButtonOK_GOTOMAIN_MENU = Button("ButtonOK_GOTOMAIN_MENU", game.DuringGameWindow, controller, "gotUIButtonClick", active: false);

		game.AfterGameWindow = Obj("AfterGameWindow", windows, false);
		Button("ButtonREPLAY_RACE", game.AfterGameWindow, controller, "gotUIButtonClick");

		GameObject info = Obj("GamePlayInfo", ui);
		BBGamePlayInfoController infoController = info.Add<BBGamePlayInfoController>();
		infoController.rootWindow = windows;
		infoController.paneShowInfoWindow = Obj("PanelShowInfo", info);
		Label("LabelGamePlayInfo", infoController.paneShowInfoWindow, "1 2 3: walk, trot, gallop. Up/down: forward, back. Space: jump");
		Button("CLOSE_GAME_INFO", infoController.paneShowInfoWindow, info, "gorButtonClickFromGamePlayInfo");

		// the horse's mobile buttons find the Player by tag
		game.MobileCommand = Obj("MobileCommand", ui);
		game.mobileButtonsSX = Obj("MobileButtonsSX", game.MobileCommand);
		AutoButton("ButtonWALK", game.mobileButtonsSX, "Player", "mobileControl_WALK");
		AutoButton("ButtonTROT", game.mobileButtonsSX, "Player", "mobileControl_TROTTO");
		AutoButton("ButtonGALLOP", game.mobileButtonsSX, "Player", "mobileControl_GALOPPO");
		AutoButton("ButtonJUMP", game.mobileButtonsSX, "Player", "mobileControl_JUMP");
		HeldButton("ButtonFORWARD", game.mobileButtonsSX, "Player", "mobileControl_GO_FORWARD");
		HeldButton("ButtonBACK", game.mobileButtonsSX, "Player", "mobileControl_BACK");
		game.mobileButtonsHorizontal = Obj("MobileButtonsHorizontal", game.MobileCommand);
		HeldButton("ButtonDX", game.mobileButtonsHorizontal, "Player", "mobileControl_GO_DX");
		HeldButton("ButtonSX", game.mobileButtonsHorizontal, "Player", "mobileControl_GO_SX");

		game.playerHanoverian = Horse("PlayerHanoverian", BBSetHorseColor.RazzaHorse.hanoverian, is2D, mainCamera, sound, game.mobileButtonsHorizontal);
		game.playerArabian = Horse("PlayerArabian", BBSetHorseColor.RazzaHorse.arabian, is2D, mainCamera, sound, game.mobileButtonsHorizontal);
	}

	static void Line(string name, GameObject parent, float z, bool start)
	{
		GameObject line = Obj(name, parent).At(0, 0, z);
		line.Add<BoxCollider>(b => { b.isTrigger = true; b.size = TriggerSize; });
		line.Add<BBStartEndingRaceController>(c => { c.isStartingGameTrigger = start; c.isEndingGameTrigger = !start; });
	}

	// course n: obstacles 1..n, 20 m apart
	static GameObject Obstacles(int n) => Host.MakePrefab(() =>
	{
		GameObject root = Obj("Obstacles_" + n);
		for (int i = 1; i <= n; i++)
		{
			GameObject obstacle = Obj("Obstacle_" + i, root, tag: "raceControlTrigger").At(0, 0, 20 * i);
			obstacle.Add<BoxCollider>(b => { b.isTrigger = true; b.size = TriggerSize; });
			obstacle.Add<raceRegularControl>(r => { r.useRaceController = true; r.idNumber = i; });
		}
		return root;
	});

	static GameObject Horse(string name, BBSetHorseColor.RazzaHorse breed, bool is2D, Camera follow, BBsoundController sound, GameObject turnButtons)
	{
		// 1 m up: the path must never pass the origin, which the replay takes for "no frame"
		GameObject horse = Obj(name, active: false, tag: "Player").At(0, 1, -10);
		horse.Add<CharacterController>();
		horse.Add<Animation>();
		GameObject onBoard = Obj("CameraOnBoard", horse, false).At(0, 2.5f, 0.5f);
		onBoard.Add<Camera>();
		GameObject endRace = Obj("CameraOnBoardEndRace", horse, false).At(0, 3, 6);
		endRace.Add<Camera>();
		horse.Add<BBNewHorseController>(h =>
		{
			h.canMove = !is2D;
			h.is2DRace = is2D;
			h._BBsoundController = sound;
			h.cameraFollowEsternal = follow;
			h.cameraOnBoard_1 = onBoard;
			h.cameraOnBoardEndRace = endRace;
			h.moveButtonsHorizontal = turnButtons;
		});
		Obj("PlayerTrigger", horse, tag: "PlayerTrigger").Add<BoxCollider>(b => b.isTrigger = true);

		// the saved colours go on this breed's meshes
		bool hanoverian = breed == BBSetHorseColor.RazzaHorse.hanoverian;
		Texture[] horseTextures = Textures(hanoverian ? "hanoverian" : "arabian", 4);
		Texture[] jockeyTextures = Textures("jockey", 3);
		SkinnedMeshRenderer body = Mesh("HorseMesh", horse, horseTextures[0]);
		SkinnedMeshRenderer rider = Mesh("JockeyMesh", horse, jockeyTextures[0]);
		horse.Add<BBSetHorseColor>(c =>
		{
			c.razzaHorse = breed;
			c.jokeyTexutureList = jockeyTextures;
			if (hanoverian)
			{
				c.hanoverianTexutureList = horseTextures;
				c.hanoverianMeshRenderer = body;
				c.hanoverianJOKEYMeshRenderer = rider;
			}
			else
			{
				c.arabianTexutureList = horseTextures;
				c.arabianMeshRenderer = body;
				c.arabianJOKEYMeshRenderer = rider;
			}
		});
		return horse;
	}
}
