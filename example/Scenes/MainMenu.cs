// The MainMenu scene as the game's scene holds it: the menu controller, the avatar customiser, the Play Games window
// and the NGUI windows and buttons they look up or are wired to.
using UnityEngine;
using static Kit;

public static class MainMenuScene
{
	/// <summary>
	/// Build only creates objects and sets fields and tags, calling nothing on the controllers it
	/// adds. The menu's window fields are filled last, after every window exists.
	/// </summary>
	public static void Build()
	{
		// The GameController tag is the targetTag the AutoButtons below look for, so their
		// GotMenuButtonClick messages reach the BBmenuController added here.
		GameObject controller = Obj("GameController", tag: "GameController");
		BBmenuController menu = controller.Add<BBmenuController>();
		GameObject avatarController = Obj("SetAvatarController");
		// The customiser's buttons get this object directly as their target, rather than finding
		// it by tag.
		BBSetAvatarController avatar = avatarController.Add<BBSetAvatarController>();

		GameObject ui = Obj("UI Root");
		Obj("Camera", ui).Add<UICamera>();

		// main menu: the buttons find the GameController by tag and send GotMenuButtonClick
		GameObject baseMenu = Obj("BaseMenuWindow", ui);
		// The nine menu buttons differ only in name, and each sends GotMenuButtonClick to the
		// object tagged GameController.
		foreach (string name in new[] { "BUTTON_LEVEL_1_DESERT", "BUTTON_LEVEL_1_VILLAGE", "BUTTON_LEVEL_1_DESERT_2D",
			"BUTTON_CUSTOMIZE_AVATAR", "BUTTON_RANKING", "BUTTON_ShowJumping_1", "BUTTON_ShowJumping_2",
			"BUTTON_GPlayService", "BUTTON_TOURNAMENT" })
			AutoButton(name, baseMenu, "GameController", "GotMenuButtonClick");
		// helpButton gets a UIButton but no BBUIButtonMessage, so no message is wired to it here.
		Obj("helpButton", baseMenu).Add<UIButton>();
		// the gyroscope check box: a tap flips it and sends it to setUseGyroscopeValue
		GameObject settings = Obj("mobileSettings", baseMenu);
		GameObject gyroscope = Obj("ToggleGyroscope", settings);
		// The box starts checked; UIToggle.OnClick flips value before the message goes out, so the
		// first tap sends it as false.
		gyroscope.Add<UIToggle>(t => t.value = true);
		// Unlike AutoButton, this sets no receiver tag and no trigger, so both keep whatever
		// BBUIButtonMessage starts with.
		gyroscope.Add<BBUIButtonMessage>(m => { m.isAutoFindTarget = true; m.FunctionToCall = "setUseGyroscopeValue"; });

		// course choosers
		GameObject chooser = Obj("chooseLevelWindow", ui, false);
		// Seven buttons match the seven courses RaceScene builds for desert and village, and the
		// five below match desert_2d. Each button's name is its course number.
		for (int i = 1; i <= 7; i++) AutoButton(i.ToString(), chooser, "GameController", "GotMenuButtonClick", tag: "scrollButtons");
		GameObject chooser2D = Obj("chooseLevelWindow_2D", ui, false);
		for (int i = 1; i <= 5; i++) AutoButton(i.ToString(), chooser2D, "GameController", "GotMenuButtonClick", tag: "scrollButtons");

		GameObject ranking = Obj("rankingWindow", ui, false);
		Label("LabelRanking", ranking, "Ranking");
		// Unlike the ranking and nickname windows, HelpWindows is created active.
		GameObject help = Obj("HelpWindows", ui);
		Label("LabelHelp", help, "Help");
		GameObject nickname = Obj("checkForNickname", ui, false);
		Label("LabelNickname", nickname, "Choose your nickname");

		// Play Games window
		GameObject gplay = Obj("GPlayServiceWindow", ui, false);
		BBGPlayGameControl gpc = gplay.Add<BBGPlayGameControl>();
		// The not-logged-in label starts hidden and is stored as its GameObject, not as the
		// UILabel.
		gpc.labedLoggedGPlay = Label("LabelNotLoggedGPlay", gplay, "You are not logged in Google Play Games", false).gameObject;
		gpc.GPlayObjToHide = Label("LabelGPlayTitle", gplay, "Google Play Games").gameObject;
		gpc.menuGridToHide = Obj("GPlayGrid", gplay);
		// An empty array, so labelGrado holds no labels but is not null.
		gpc.labelGrado = new UILabel[0];
		// These three sit inside menuGridToHide and target gplay directly, so BBGPlayGameControl
		// receives showRanking, showRisultati and showShareDialog.
		Button("BUTTON_GPlayRanking", gpc.menuGridToHide, gplay, "showRanking");
		Button("BUTTON_GPlayResults", gpc.menuGridToHide, gplay, "showRisultati");
		Button("BUTTON_GPlayShare", gpc.menuGridToHide, gplay, "showShareDialog");
		// The login button starts inactive.
		gpc.buttonGPlayLogin = Button("ButtonGPlayLogin", gplay, gplay, "gotLogin", active: false);
		// Closing goes through the GameController, like the main menu buttons, and not through
		// gplay.
		AutoButton("BUTTON_GPlayClose", gplay, "GameController", "GotMenuButtonClick");

		// avatar customiser
		GameObject customize = Obj("CustomizeWindow", ui, false);
		// The breed buttons use the same function name as the menu but a different receiver,
		// avatarController.
		foreach (string name in new[] { "ArabianHORSERazzaSelected", "HanoverianHORSERazzaSelected" })
			Button(name, customize, avatarController, "GotMenuButtonClick");
		avatar.SpriteArabianSelected = Sprite("SpriteArabianSelected", customize, false).gameObject;
		avatar.SpriteHanoverianSelected = Sprite("SpriteHanoverianSelected", customize, false).gameObject;
		GameObject setWindow = Obj("setWindow", customize, false);
		foreach (string name in new[] { "HanoverianHORSEChangeColor", "ArabianHORSEChangeColor", "HanoverianJOKEYChangeColor",
			"ArabianJOKEYChangeColor", "ChangeColorSET_DONE" })
			Button(name, setWindow, avatarController, "GotMenuButtonClick");
		avatar.CustomizeWindow = customize;
		avatar.setWindow = setWindow;
		// Four placeholder textures per breed (hanoverian_0 to hanoverian_3) and three for the
		// jockey.
		avatar.hanoverianTexutureList = Textures("hanoverian", 4);
		avatar.arabianTexutureList = Textures("arabian", 4);
		avatar.jokeyTexutureList = Textures("jockey", 3);
		GameObject models = Obj("AvatarModels", customize);
		// Each mesh starts on the first texture of its list, and both jockeys share
		// jokeyTexutureList[0].
		avatar.hanoverianMeshRenderer = Mesh("HanoverianHorse", models, avatar.hanoverianTexutureList[0]);
		avatar.hanoverianJOKEYMeshRenderer = Mesh("HanoverianJockey", models, avatar.jokeyTexutureList[0]);
		avatar.arabianMeshRenderer = Mesh("ArabianHorse", models, avatar.arabianTexutureList[0]);
		avatar.arabianJOKEYMeshRenderer = Mesh("ArabianJockey", models, avatar.jokeyTexutureList[0]);

		menu.chooseLevelWindow = chooser;
		menu.chooseLevelWindow_2D = chooser2D;
		menu.BaseMenuWindow = baseMenu;
		menu.rankingWindow = ranking;
		menu.GPlayServiceWindow = gplay;
		menu.HelpWindows = help;
		menu.checkForNickname = nickname;
		menu.mobileSettings = settings;
	}
}
