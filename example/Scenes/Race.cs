// placeholder until the race scenes are built
public static class RaceScene
{
	public static void Build(string level) { }
}
