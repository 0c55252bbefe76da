using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The monster on a location; monster is null when there is none.
/// </summary>
public class MonsterLocation : MonoBehaviour
{
	public Location location;
	public Monster monster;
	public Text nameText;
	public Text hpText;
	public Text strengthText;

	public int monsterHP;
	public int monsterInitialHP;
	public int monsterStrength;
	public bool poisoned;
	public int stunnedFor;
	public bool fighting;
	/// <summary>
	/// How often the player struck it; the experience it gives.
	/// </summary>
	public int hitCount;

	public void RefreshStats(bool _hp, bool _strength)
	{
		if (_hp)
		{
			hpText.text = monsterHP.ToString();
		}
		if (_strength)
		{
			strengthText.text = monsterStrength.ToString();
		}
	}

	/// <summary>
	/// _percent 0 hits with the player's strength for this exchange, any other value with that
	/// percent of the monster's initial HP.
	/// </summary>
	public void WasHit(bool _playerAttack, FightManager.FinishedAttack _finishedAttack, bool _checkArtefacts, int _percent)
	{
		if (_checkArtefacts)
		{
			ArtefactsManager.instance.CheckArtefactsBeforePlayersAttack(this);
		}
		int damage = _percent == 0 ? Globals.actualPlayersStrength : monsterInitialHP * _percent / 100;
		monsterHP -= damage;
		if (monsterHP < 0)
		{
			monsterHP = 0;
		}
		if (_playerAttack)
		{
			hitCount++;
		}
		MonstersManager.instance.ShowHitInfo(location, -damage, null, false, Color.white);
		RefreshStats(true, false);
		if (_checkArtefacts)
		{
			ArtefactsManager.instance.CheckArtefactsAfterPlayersAttack(this);
		}
		_finishedAttack();
	}

	public void FinishAttackOnMonster()
	{
		if (monsterHP <= 0)
		{
			Die();
		}
	}

	/// <summary>
	/// Leaves the location empty; a monster already gone is not counted again.
	/// </summary>
	public void Die()
	{
		if (monster == null)
		{
			return;
		}
		monster = null;
		gameObject.SetActive(false);
		AreaManager.instance.CheckFloorCleared(location);
	}
}
