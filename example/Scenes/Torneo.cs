// The torneo scene: the tournament controllers on the GameController, the quarter-final and finals windows with their tabs.
using UnityEngine;
using static Kit;

public static class TorneoScene
{
	public static void Build()
	{
		GameObject controller = Obj("GameController", tag: "GameController");
		BBTorneoController torneo = controller.Add<BBTorneoController>();
		controller.Add<BbTorneoQuarterController>();
		controller.Add<BBTorneoFinalsController>();

		GameObject ui = Obj("UI Root");
		Obj("Camera", ui).Add<UICamera>();
		GameObject windows = Obj("TorneoWindows", ui);
		torneo.allWindowsRoot = windows;

		// quarter-finals: the players list and the six races (12 13 14 23 24 34 are races 1 to 6)
		GameObject quarter = Obj("WindowQUARTER_ROUND", windows);
		GameObject list = Tab("GROUP_LIST", quarter);
		for (int n = 1; n <= 4; n++) ListRow(list, "Q", n);
		GameObject races = Tab("GROUP_RACES", quarter);
		for (int r = 1; r <= 6; r++) Race(races, controller, "Q", r, "gotButtonClickFrom_WindowQUARTER_ROUND_RACES");

		// finals: the two finalists (found as soon as the finals start, so outside the tab) and race 12
		GameObject finals = Obj("WindowFINAL_ROUND", windows);
		GameObject finalsList = Obj("FINALS_LIST", finals);
		for (int n = 1; n <= 2; n++) ListRow(finalsList, "F", n);
		GameObject finalRaces = Tab("GROUP_RACES_FINALS", finals);
		Race(finalRaces, controller, "F", 1, "gotButtonClickFrom_WindowFINAL_ROUND_RACES");
	}

	// An NGUI tab: closed until opened; opening it tells the controller which tab to fill.
	static GameObject Tab(string name, GameObject window)
	{
		GameObject tab = Obj(name, window, false);
		tab.Add<BBTorneoNotifyActiveTab>(t => { t.currentWindowRoot = window; t.currentTAB = tab; });
		return tab;
	}

	static void ListRow(GameObject parent, string group, int n)
	{
		GameObject row = Obj("Row_" + group + "_" + n, parent);
		Label("LabelPlayerName_" + group + "_LIST_" + n, row);
		Label("label_Points_code_" + group + "_LIST_" + n, row);
		Tex("Texture_code_country_" + group + "_LIST_" + n, row);
		Sprite("Sprite_code_raceDone_" + group + "_LIST_" + n, row);
	}

	static void Race(GameObject tab, GameObject controller, string group, int r, string function)
	{
		GameObject race = Obj("Race_" + r + "_" + group, tab);
		for (int p = 1; p <= 2; p++)
		{
			string suffix = "_" + r + "_" + group + "_" + p;
			Button("BUTTON_PLAY_RACE" + suffix, race, controller, function);
			Sprite("SpritePlayerForRacesDONE" + suffix, race);
			Label("LabelPlayerForRaces" + suffix, race);
			Tex("TexturePlayerForRaces" + suffix, race);
		}
		Label("LabelPlayerForRaces_winner_" + r + "_" + group + "_race_1", race);
	}
}
