// placeholder until the torneo scene is built
public static class TorneoScene
{
	public static void Build() { }
}
