// The scenes in build order, as the game's build settings list them.
using UnityEngine;

public static class SceneList
{
	static bool registered;

	public static void RegisterAll()
	{
		if (registered) return;
		registered = true;
		Host.RegisterScene("MainMenu", MainMenuScene.Build);
		Host.RegisterScene("loading", LoadingScene.Build);
		Host.RegisterScene("desert", () => RaceScene.Build("desert"));
		Host.RegisterScene("village", () => RaceScene.Build("village"));
		Host.RegisterScene("desert_2d", () => RaceScene.Build("desert_2d"));
		Host.RegisterScene("torneo", TorneoScene.Build);
		Host.RegisterScene("horse", HorseScene.Build);
	}
}
