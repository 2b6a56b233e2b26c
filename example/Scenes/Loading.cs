// The "loading" scene: its controller loads the level the menu chose.
using static Kit;

public static class LoadingScene
{
	public static void Build()
	{
		Obj("LoadingController").Add<BBLoadingController>();
		Label("LabelLoading", Obj("UI Root"), "Loading...");
	}
}
