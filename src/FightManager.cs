/*
 * Runs one exchange of blows between the player and the monster at a location. StartAttack picks
 * who strikes first, then hands each side's WasHit a FinishedAttack callback that starts the other
 * side's turn; the second turn's callback is FinishAttack. A side that is dead, or a stunned
 * monster, is skipped straight to FinishAttack. The fighting flag blocks a new StartAttack until
 * the exchange ends and stays set for 0.3 s after the player dies, and FinishAttack awards
 * experience and removes a dead monster.
 */
using UnityEngine;
using System.Collections;

public class FightManager : MonoBehaviour
{
	public static FightManager instance;


	/// <summary>
	/// Callback handed to the WasHit methods to chain the next step of the exchange.
	/// </summary>
	public delegate void FinishedAttack();


	/// <summary>
	/// Recomputed at each StartAttack by Calculations.PlayerAttacksFirst.
	/// </summary>
	bool playerAttacksFirst = false;

	private bool _fighting;
	public bool fighting
	{
		get{ return _fighting; }
		set{ _fighting = value; }
	}

	/// <summary>
	/// Location of the current fight; FinishAttack allows it to be null.
	/// </summary>
	Location location;


	// init ------------------------------------------------------------------------------

	void Awake()
	{
		instance = this;
	}
	
	public void Reset()
	{
		fighting = false;
	}
	
	public void InitForGame()
	{
	}

	// fight actions ---------------------------------------------------------------------
	
	public void PlayerAttacks()
	{
		// The player's strike as the second turn; it goes straight to FinishAttack if either side
		// is already dead.
		if ((Player.instance.HP > 0) && (location.monsterLocation.monsterHP > 0))
		{
			location.monsterLocation.WasHit(true, new FinishedAttack(FinishAttack), true, 0);
		}
		else
		{
			FinishAttack();
		}
	}

	public void MonsterAttacks ()
	{
		// The monster's strike as the second turn; it is also skipped while the monster is
		// stunned.
		if ((Player.instance.HP > 0) && (location.monsterLocation.monsterHP > 0) && (location.monsterLocation.stunnedFor == 0))
		{
			Player.instance.WasHit(location.monsterLocation, new FinishedAttack(FinishAttack));
		}
		else
		{
			FinishAttack();
		}
	}

	public void StartAttack(Location _location)
	{
		if (fighting == false)
		{
			location = _location;
			playerAttacksFirst = Calculations.PlayerAttacksFirst(location.monsterLocation);
			fighting = true;
			location.monsterLocation.fighting = true;
			
			// Working strength and HP for this fight; artefacts such as critical strike change
			// these values during the exchange.
			Globals.actualPlayersStrength = Player.instance.strength;
			Globals.actualPlayersHP = Player.instance.HP;

			// A stunned monster always loses the first strike.
			if (location.monsterLocation.stunnedFor > 0)
			{
				playerAttacksFirst = true;
			}
			
			if (playerAttacksFirst == true)
			{
				location.monsterLocation.WasHit(true, new FinishedAttack(MonsterAttacks), true, 0);
			}
			else
			{
				Player.instance.WasHit(location.monsterLocation, new FinishedAttack(PlayerAttacks));
			}
		}
	}

	public void FinishAttack()
	{
		if ((location != null) && (location.monsterLocation != null))
		{
			location.monsterLocation.fighting = false;
		}
		
		if (Player.instance.HP <= 0)
		{
			Player.instance.Die();
			// Keeps fighting set so that no new fight starts while the game-over menu appears; the
			// coroutine clears it after the delay.
			fighting = true;
			StartCoroutine(PlayerDiedCoroutine());
		}
		else
		{
			fighting = false;
		}
		
		if ((location != null)&& (location.monsterLocation != null) && (location.monsterLocation.monsterHP <= 0))
		{
			if(Player.instance.HP > 0)
			{
				// Experience comes from the monster's hitCount and is given only when the player
				// survived.
				Player.instance.GainExperience(location.monsterLocation.hitCount);
			}
			location.monsterLocation.Die();
		}
	}

	IEnumerator PlayerDiedCoroutine()
	{
		float delay = 0.3f;
		GameOverMenu.instance.Show(delay);
		yield return new WaitForSeconds(delay);
		fighting = false;
	}
}
