public static class Globals
{
	public static PlayerStats playerStats;
	/// <summary>
	/// The player's strength and HP for the exchange being fought; artefacts may change them.
	/// </summary>
	public static int actualPlayersStrength;
	public static int actualPlayersHP;
	public static bool usedLoadingScreen;
	public static MenuArea actualMenuArea;
	public static int actualDungeon;
	public static int actualDungeonFloor;
}
