using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
	public static Player instance;

	public ArtefactSlot[] artefactSlots;
	public Text hpText;
	public Text strengthText;
	public Text experienceText;

	public int HP;
	public int maxHP;
	public int strength;
	public bool attackBlocked;
	/// <summary>
	/// Turns left for each effect; ArtefactsManager.ActionsPerTurn counts them down.
	/// </summary>
	public int rage1;
	public int rage2;
	public int shield1;
	public int reviveCount;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The selected character's base HP and strength, raised by the equipped armor and weapons.
	/// </summary>
	public void Init()
	{
		maxHP = (int)Globals.playerStats.HP[Globals.playerStats.selectedChar - 1] + EquipmentManager.instance.ArmorPowerTotal();
		strength = (int)Globals.playerStats.strength[Globals.playerStats.selectedChar - 1] + EquipmentManager.instance.WeaponsPower();
		HP = maxHP;
		Globals.actualPlayersStrength = strength;
		Globals.actualPlayersHP = HP;
		RefreshStats();
	}

	/// <summary>
	/// A new game starts at full HP with no revives used and every counter reset; a revive brings
	/// back half of the HP.
	/// </summary>
	public void InitForGame(bool _revive)
	{
		if (_revive)
		{
			HP = maxHP / 2;
		}
		else
		{
			Init();
			reviveCount = 0;
			attackBlocked = false;
			rage1 = 0;
			rage2 = 0;
			shield1 = 0;
			for (int i = 0; i < artefactSlots.Length; i++)
			{
				artefactSlots[i].turnsLeft = 0;
				artefactSlots[i].Refresh();
			}
		}
		RefreshStats();
	}

	/// <summary>
	/// A blocked attack or an active shield does no damage; the callback runs last.
	/// </summary>
	public void WasHit(MonsterLocation _monster, FightManager.FinishedAttack _finishedAttack)
	{
		ArtefactsManager.instance.CheckArtefactsBeforePlayersBeingHit(_monster);
		if (attackBlocked || (shield1 > 0))
		{
			attackBlocked = false;
			MonstersManager.instance.ShowHitInfo(_monster.location, 0, "    blocked", true, Color.white);
		}
		else
		{
			HP -= _monster.monsterStrength;
			if (HP < 0)
			{
				HP = 0;
			}
			MonstersManager.instance.ShowHitInfo(_monster.location, -_monster.monsterStrength, null, true, Color.white);
		}
		RefreshStats();
		ArtefactsManager.instance.CheckArtefactsAfterPlayersBeingHit(_monster);
		_finishedAttack();
	}

	public void SetArtefactShield(int _turns)
	{
		shield1 = _turns;
	}

	public void Die()
	{
		HP = 0;
		RefreshStats();
	}

	public void GainExperience(int _experience)
	{
		Globals.playerStats.experience += _experience;
		LoadSave.SaveExperience(true);
		RefreshStats();
	}

	public void RefreshStats()
	{
		hpText.text = HP + " / " + maxHP;
		strengthText.text = strength.ToString();
		experienceText.text = Helpers.NumberToString(Globals.playerStats.experience);
	}
}
