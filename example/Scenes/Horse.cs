// placeholder until the horse scene is built
public static class HorseScene
{
	public static void Build() { }
}
