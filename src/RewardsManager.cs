using UnityEngine;

/// <summary>
/// Adds rewards to the player's stats, saves them and refreshes what shows them.
/// </summary>
public class RewardsManager : MonoBehaviour
{
	public static RewardsManager instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// HP never goes above the player's maximum.
	/// </summary>
	public void RewardHP(int _amount)
	{
		Player.instance.HP += _amount;
		if (Player.instance.HP > Player.instance.maxHP)
		{
			Player.instance.HP = Player.instance.maxHP;
		}
		Player.instance.RefreshStats();
	}

	public void RewardGold(int _amount)
	{
		Globals.playerStats.gold += _amount;
		LoadSave.SaveGold(true);
		CharacterInfo.instance.Refresh();
	}

	/// <summary>
	/// A negative amount pays with gems.
	/// </summary>
	public void RewardGems(Treasure _treasure, int _amount)
	{
		Globals.playerStats.gems[_treasure.index] += _amount;
		LoadSave.SaveArrayEntry(Globals.playerStats.gems, _treasure.index, TreasureManager.instance.keyGems, true);
		CharacterInfo.instance.Refresh();
	}

	public void RewardMaterials(Treasure _treasure, int _amount)
	{
		Globals.playerStats.materials[_treasure.index] += _amount;
		LoadSave.SaveArrayEntry(Globals.playerStats.materials, _treasure.index, TreasureManager.instance.keyMaterials, true);
	}

	public void RewardEquipment(Equipment _equipment)
	{
		Globals.playerStats.equipmentLevels[_equipment.index - 1]++;
		LoadSave.SaveArrayEntry(Globals.playerStats.equipmentLevels, _equipment.index - 1, "EquipmentLevels", true);
	}
}
