/*
 * Holds the equipment and artefact definitions and answers questions about what the selected
 * character has equipped and how strong it is. Init must run first: it loads saved equipment
 * levels and artefact levels into Globals.playerStats and fills the per-character equipped tables,
 * which are four-entry arrays read at selectedChar-1. Item and artefact indexes start at 1, and
 * equipment lookups use position index-1, so the equipment array is expected to be ordered by
 * index. WeaponsPower, ArmorPowerTotal and EquipmentPower turn levels into power numbers that are
 * used elsewhere, for example by heal-after-attack in ArtefactsManager.
 */
using UnityEngine;

public class EquipmentManager : MonoBehaviour
{
	public static EquipmentManager instance;


	public Equipment[] equipment;
	public Artefact[] artefacts;

	/// <summary>
	/// The array that ExistEquipmentIndex searches; Init points it at equipment before loading.
	/// </summary>
	private Equipment[] arrayForLoading;

	
	// init ------------------------------------------------------------------------------
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
	}
	
	public void Init()
	{
		// Must be set before LoadIndexedArray, which receives ExistEquipmentIndex, and that method
		// reads this field.
		arrayForLoading = equipment;
		LoadSave.LoadIndexedArray(FindHighestIndex(equipment), ExistEquipmentIndex, out Globals.playerStats.equipmentLevels, "EquipmentLevels");
		// The equipped tables are rebuilt with fixed values on every Init, one entry per character
		// slot.
		Globals.playerStats.equippedArtefact1 = new byte[]{1,6,10,3};
		Globals.playerStats.equippedArtefact2 = new byte[]{4,2,15,5};
		Globals.playerStats.equippedArtefact3 = new byte[]{11,14,9,8};
		Globals.playerStats.equippedArtefact4 = new byte[]{13,16,7,12};
		Globals.playerStats.artefacts = LoadSave.LoadBytesArray(artefacts.Length, "Artefacts");
		
		Globals.playerStats.equippedWeapon = new byte[]{1,5,9,9};
		Globals.playerStats.equippedArmor = new byte[]{2,6,10,10};
		Globals.playerStats.equippedHelmet = new byte[]{3,7,11,11};
		Globals.playerStats.equippedShield = new byte[]{4,8,12,12};
		
		// Refresh runs only after the artefact levels have been loaded above.
		for (int i = 0; i < artefacts.Length; i++)
		{
			artefacts[i].Refresh();
		}
	}
	
	public void EnableArtefact(byte _artefactIndex)
	{
		// Unlocks an artefact at level 1 only while it is still 0, so an upgraded artefact keeps
		// its level.
		if (Globals.playerStats.artefacts[_artefactIndex-1] == 0)
		{
			Globals.playerStats.artefacts[_artefactIndex-1] = 1;
		}
	}
	
	public int FindHighestIndex(Equipment[] _array)
	{
		// Returns 0 for an empty array or for one whose indexes are all 0 or below.
		int result = 0;
		for (int i = 0; i < _array.Length; i++)
		{
			if (_array[i].index > result)
			{
				result = _array[i].index;
			}
		}
		return result;
	}

	public bool ExistEquipmentIndex(int _index)
	{
		bool result = false;
		for (int i = 0; i < arrayForLoading.Length; i++)
		{
			if (arrayForLoading[i].index == _index)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	public int EquipmentTypeCount(Equipment.EquipmentType _type)
	{
		int count = 0;
		for (int i = 0; i < equipment.Length; i++)
		{
			if (equipment[i].equipmentType == _type)
			{
				// Counts only items of the given type that the player owns, meaning their stored
				// level is above 0.
				int level = Globals.playerStats.equipmentLevels[equipment[i].index - 1];
				if (level > 0)
				{
					count++;
				}
			}
		}
		return count;
	}

	// power -----------------------------------------------------------------------------

	public int WeaponsPower()
	{
		int power = 0;
		// An index of 0 means an empty slot.
		int equippedWeaponIndex = Globals.playerStats.equippedWeapon[Globals.playerStats.selectedChar - 1];
		if (equippedWeaponIndex > 0)
		{
			power = EquipmentPower(EquipmentManager.instance.equipment[equippedWeaponIndex-1]);
		}
		int equippedShieldIndex = Globals.playerStats.equippedShield[Globals.playerStats.selectedChar - 1];
		if (equippedShieldIndex > 0)
		{
			Equipment equippedShield = EquipmentManager.instance.equipment[equippedShieldIndex-1];
			// The shield slot can hold a weapon; its power then counts here and not in
			// ArmorPowerTotal.
			if (equippedShield.equipmentType == Equipment.EquipmentType.weapon)
			{
				power += EquipmentPower(equippedShield);
			}
		}
		return power;
	}
	
	public int ArmorPowerTotal()
	{
		int power = 0;

		int equippedShieldIndex = Globals.playerStats.equippedShield[Globals.playerStats.selectedChar - 1];
		// The shield slot counts toward armor only when it holds a shield, the mirror of
		// WeaponsPower.
		if ((equippedShieldIndex > 0) && (EquipmentManager.instance.equipment[equippedShieldIndex-1].equipmentType == Equipment.EquipmentType.shield))
		{
			power += EquipmentPower(EquipmentManager.instance.equipment[equippedShieldIndex-1]);
		}
		int equippedHelmetIndex = Globals.playerStats.equippedHelmet[Globals.playerStats.selectedChar - 1];
		if (equippedHelmetIndex > 0)
		{
			power += EquipmentPower(EquipmentManager.instance.equipment[equippedHelmetIndex-1]);
		}
		int equippedArmorIndex = Globals.playerStats.equippedArmor[Globals.playerStats.selectedChar - 1];
		if (equippedArmorIndex > 0)
		{
			power += EquipmentPower(EquipmentManager.instance.equipment[equippedArmorIndex-1]);
		}

		return power;
	}

	public int EquipmentPower(Equipment _equipment)
	{
		// For weapons the result is level times weaponAddonToSTR plus 1 (level 3 with addon 2
		// gives 7), or just level times the addon when the addon is 0. Other types give 5 per
		// level plus 5, so level 3 gives 20 and level 0 gives 5.
		int level = Globals.playerStats.equipmentLevels[_equipment.index-1];
		float power = 0f;

		float koefInitial = 1f;
		float koefUpgrade = 1f;

		if (_equipment.equipmentType == Equipment.EquipmentType.weapon)
		{
			koefInitial = _equipment.weaponAddonToSTR;
			if (koefInitial == 0)
			{
				koefUpgrade = 0;
			}
		}
		else
		{
			koefInitial = 5;
			koefUpgrade = 5;
		}

		power = level * koefInitial;
		
		return Mathf.RoundToInt(koefUpgrade + power);
	}

	public int BonusToArtefacts(Equipment _equipment)
	{
		// The cast truncates, so level 3 times 1.5 gives 4.
		int power = (int)(_equipment.level * _equipment.weaponAddonToArtefact);
		return power;
	}
	
	// states ---------------------------------------------------------------------------
	
	public bool IsEquipped(Equipment _equipment)
	{
		// Only the slot for the item's own type is compared; any other type returns false.
		switch (_equipment.equipmentType)
		{
		case Equipment.EquipmentType.weapon:
			if (Globals.playerStats.equippedWeapon[Globals.playerStats.selectedChar-1] == _equipment.index)
			{
				return true;
			}
			break;
		case Equipment.EquipmentType.shield:
			if (Globals.playerStats.equippedShield[Globals.playerStats.selectedChar-1] == _equipment.index)
			{
				return true;
			}
			break;
		case Equipment.EquipmentType.helmet:
			if (Globals.playerStats.equippedHelmet[Globals.playerStats.selectedChar-1] == _equipment.index)
			{
				return true;
			}
			break;
		case Equipment.EquipmentType.armor:
			if (Globals.playerStats.equippedArmor[Globals.playerStats.selectedChar-1] == _equipment.index)
			{
				return true;
			}
			break;
		}
		return false;
	}

	public bool IsArtefactEquipped(Artefact _artefact)
	{
		// Null and locked artefacts count as not equipped even when a slot holds their index.
		if (_artefact != null)
		{
			if (_artefact.unlocked == true)
			{
				if (Globals.playerStats.equippedArtefact1[Globals.playerStats.selectedChar-1] == _artefact.index)
				{
					return true;
				}
				if (Globals.playerStats.equippedArtefact2[Globals.playerStats.selectedChar-1] == _artefact.index)
				{
					return true;
				}
				if (Globals.playerStats.equippedArtefact3[Globals.playerStats.selectedChar-1] == _artefact.index)
				{
					return true;
				}
				if (Globals.playerStats.equippedArtefact4[Globals.playerStats.selectedChar-1] == _artefact.index)
				{
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

}
