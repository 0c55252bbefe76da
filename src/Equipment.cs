using UnityEngine;

public class Equipment : MonoBehaviour
{
	public enum EquipmentType
	{
		weapon,
		shield,
		helmet,
		armor
	}

	/// <summary>
	/// 1-based; its level is kept at index minus one.
	/// </summary>
	public int index;
	public EquipmentType equipmentType;
	public float weaponAddonToSTR;
	public float weaponAddonToArtefact;
	public Sprite equipmentSprite;

	public int level
	{
		get{ return Globals.playerStats.equipmentLevels[index - 1]; }
	}

	/// <summary>
	/// Only owned equipment (level above 0) can be upgraded; with _checkGold the player must also
	/// afford the next level, 100 gold for each level it will have.
	/// </summary>
	public bool CanBeUpgraded(bool _checkGold)
	{
		return (level > 0) && (!_checkGold || Globals.playerStats.gold >= 100 * (level + 1));
	}
}
