/// <summary>
/// Prices, chest amounts and fight rules; chest amounts grow with the dungeon being played.
/// </summary>
public static class Calculations
{
	public static int ArtefactUpgradeRequiredGold(Artefact _artefact)
	{
		return 100 * (Globals.playerStats.artefacts[_artefact.index - 1] + 1);
	}

	/// <summary>
	/// The player strikes first unless the monster is stronger.
	/// </summary>
	public static bool PlayerAttacksFirst(MonsterLocation _monster)
	{
		return Player.instance.strength >= _monster.monsterStrength;
	}

	public static int GoldFromChest(Treasure _treasure)
	{
		return 50 * (Globals.actualDungeon + 1);
	}

	/// <summary>
	/// Common materials (a higher weight) come in larger amounts.
	/// </summary>
	public static int MaterialFromChest(Treasure _treasure)
	{
		return 1 + Globals.actualDungeon * _treasure.weight / 10;
	}

	public static int GemsFromChest(Treasure _treasure)
	{
		return 1 + Globals.actualDungeon * _treasure.weight / 100;
	}
}
