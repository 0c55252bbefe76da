/*
 * Applies the effects of the up to four artefacts that the selected character has equipped. Combat
 * and map code call the Check... hooks at fixed points of an exchange. Each hook calls
 * FireArtefactsWithPower for one or more powers, which finds equipped, unlocked artefacts with
 * that power, rolls each one's probability and hands off to a Fire... method that changes the
 * monster, the player or Globals. Player-triggered artefacts go through PrepareClickableArtefact,
 * and a fireball waits in artefactReadyToFire until FireClickableArtefact gets a target.
 * RefreshArtefactsStates caches flags that ActionsPerTurn uses to skip per-turn work, and bolt
 * visuals are driven by Update for 15 frames while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using DigitalRuby.LightningBolt;
using UnityEngine.UI;

/// <summary>
/// Manages all artefacts logic - fires all of them properly.
/// </summary>
public class ArtefactsManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; other scripts reach the manager only through this static reference, so
	/// the last instance to wake is the one used.
	/// </summary>
	public static ArtefactsManager instance;


	public AnimationCurve upgradeCurve;

	public LightningBoltScript lightningEffect;
	public LightningBoltScript fireballEffect;
	/// <summary>
	/// Selects which bolt Update triggers each frame; it is reset to nothing when the 15-frame
	/// count runs out.
	/// </summary>
	private EffectType _currentlyPlaying;
	public EffectType currentlyPlaying
	{
		get{ return _currentlyPlaying; }
		set{ _currentlyPlaying = value; }
	}

	/// <summary>
	/// Reused buffer, refilled on each FireArtefactsWithPower call; entry i matches
	/// equippedArtefact(i+1) and Player.instance.artefactSlots[i], and it is null where that slot
	/// holds no matching artefact.
	/// </summary>
	private Artefact[] artefactsToFire = new Artefact[4];

	/// <summary>
	/// The equipped flags below are rebuilt by RefreshArtefactsStates from the four inventory
	/// slots, so they reflect the slots only as of the last call; ActionsPerTurn checks them before
	/// scanning the slots.
	/// </summary>
	private bool _poisonArtefactEquipped;
	public bool poisonArtefactEquipped
	{
		get{ return _poisonArtefactEquipped; }
		set{ _poisonArtefactEquipped = value; }
	}
	private bool _clickableArtefactEquipped;
	public bool clickableArtefactEquipped
	{
		get{ return _clickableArtefactEquipped; }
		set{ _clickableArtefactEquipped = value; }
	}
	private bool _countDownArtefactEquipped;
	public bool countDownArtefactEquipped
	{
		get{ return _countDownArtefactEquipped; }
		set{ _countDownArtefactEquipped = value; }
	}
	private bool _stunArtefactEquipped;
	public bool stunArtefactEquipped
	{
		get{ return _stunArtefactEquipped; }
		set{ _stunArtefactEquipped = value; }
	}
	private bool _hitNewlyAppearedEquipped;
	public bool hitNewlyAppearedEquipped
	{
		get{ return _hitNewlyAppearedEquipped; }
		set{ _hitNewlyAppearedEquipped = value; }
	}
	private bool _seeingEyeEquipped;
	public bool seeingEyeEquipped
	{
		get{ return _seeingEyeEquipped; }
		set{ _seeingEyeEquipped = value; }
	}

	/// <summary>
	/// Frames left for the current bolt effect; OnEnable sets it to 15 and Update counts it down.
	/// </summary>
	private int count;

	/// <summary>
	/// Clickable artefact waiting for a target monster; only fireball sets it,
	/// FireClickableArtefact uses it and LocationClicked clears it.
	/// </summary>
	private Artefact _artefactReadyToFire;
	public Artefact artefactReadyToFire
	{
		get{ return _artefactReadyToFire; }
		set{ _artefactReadyToFire = value; }
	}
	private ArtefactSlot _tappedArtefactSlot;
	public ArtefactSlot tappedArtefactSlot
	{
		get{ return _tappedArtefactSlot; }
		set{ _tappedArtefactSlot = value; }
	}

	/// <summary>
	/// Turns left before ActionsPerTurn hides enemies again; it is set from the seeing-eye
	/// strength, so strength 3 keeps them shown for three calls.
	/// </summary>
	private int _seeingEyeCountDown;
	public int seeingEyeCountDown
	{
		get{ return _seeingEyeCountDown; }
		set{ _seeingEyeCountDown = value; }
	}

	public Text selectMonsterText;

	
	
	// init ------------------------------------------------------------------------------
	
	void Awake()
	{
		instance = this;
	}
	
	// artefacts states -----------------------------------------------------------------
	
	public void RefreshArtefactsStates()
	{
		// Every flag is cleared first so that an artefact removed since the last call no longer
		// counts.
		poisonArtefactEquipped = false;
		clickableArtefactEquipped = false;
		countDownArtefactEquipped = false;
		stunArtefactEquipped = false;
		hitNewlyAppearedEquipped = false;
		seeingEyeEquipped = false;

		// Inventory slots are asked for with i+1; one artefact can set several flags, for example
		// a poison artefact that also counts down.
		for (int i = 0; i < 4; i++)
		{
			Artefact artefact = InventoryManager.instance.ArtefactInSlot(i+1);
			if (artefact != null)
			{
				if (artefact.artefactPower == ArtefactPower.p4_poison)
				{
					poisonArtefactEquipped = true;
				}
				if (artefact.triggeredByPlayer)
				{
					clickableArtefactEquipped = true;
				}
				if (artefact.countDown)
				{
					countDownArtefactEquipped = true;
				}
				if (artefact.artefactPower == ArtefactPower.p7_stun)
				{
					stunArtefactEquipped = true;
				}
				if (artefact.artefactPower == ArtefactPower.p11_hitNewlyAppearedMonsters)
				{
					hitNewlyAppearedEquipped = true;
				}
				if (artefact.artefactPower == ArtefactPower.p12_seeingEye)
				{
					seeingEyeEquipped = true;
				}
			}
		}
	}
	
	// events -----------------------------------------------------------------------
	
	public void CheckArtefactsBeforePlayersAttack(MonsterLocation _monster)
	{
		// Runs before the player's strike; a critical multiplies Globals.actualPlayersStrength,
		// which FightManager.StartAttack sets to the base strength at the start of each fight.
		FireArtefactsWithPower(ArtefactPower.p1_criticalStrike, _monster);
		FireArtefactsWithPower(ArtefactPower.p2_reduceEnemySTR, _monster);
		FireArtefactsWithPower(ArtefactPower.p17_shield, _monster);
	}
	
	/// <summary>
	/// Runs after the player's strike; poison and stun roll only on a monster that is neither
	/// poisoned nor stunned, and because the stun test runs after poison may have fired, a monster
	/// poisoned in this call cannot also be stunned in it.
	/// </summary>
	public void CheckArtefactsAfterPlayersAttack(MonsterLocation _monster)
	{
		FireArtefactsWithPower(ArtefactPower.p3_healAfterAttack, _monster);
		if (_monster.poisoned == false && _monster.stunnedFor <= 0)
		{
			FireArtefactsWithPower(ArtefactPower.p4_poison, _monster);
		}
		if (_monster.poisoned == false && _monster.stunnedFor <= 0)
		{
			FireArtefactsWithPower(ArtefactPower.p7_stun, _monster);
		}
		FireArtefactsWithPower(ArtefactPower.p10_hitMonstersAround, _monster);
	}

	/// <summary>
	/// Reflect and double hit need an attacker, so nothing fires when the hit had no monster.
	/// </summary>
	public void CheckArtefactsAfterPlayersBeingHit(MonsterLocation _monster)
	{
		if (_monster != null)
		{
			FireArtefactsWithPower(ArtefactPower.p5_reflectAttack, _monster);
			FireArtefactsWithPower(ArtefactPower.p8_doubleHit, _monster);
		}
	}

	/// <summary>
	/// Block sets Player.instance.attackBlocked before the hit lands; it is skipped without an
	/// attacking monster.
	/// </summary>
	public void CheckArtefactsBeforePlayersBeingHit(MonsterLocation _monster)
	{
		if (_monster != null)
		{
			FireArtefactsWithPower(ArtefactPower.p14_block, _monster);
		}
	}

	/// <summary>
	/// Passes the location's monsterLocation even when it holds no monster;
	/// FireNewlyAppearedMonsters checks for a monster itself.
	/// </summary>
	public void CheckArtefactsWhenLocationShown(Location _location)
	{
		FireArtefactsWithPower(ArtefactPower.p11_hitNewlyAppearedMonsters, _location.monsterLocation);
	}
	
	// fire  ------------------------------------------------------------------------
	
	void FireArtefactsWithPower(ArtefactPower _power, MonsterLocation _monster)
	{
		// Each of the four equipped tables is read for the selected character at selectedChar-1,
		// keeping only unlocked artefacts with the requested power.
		artefactsToFire[0] = DetermineArtefactInSlot(Globals.playerStats.equippedArtefact1[Globals.playerStats.selectedChar-1], _power);
		artefactsToFire[1] = DetermineArtefactInSlot(Globals.playerStats.equippedArtefact2[Globals.playerStats.selectedChar-1], _power);
		artefactsToFire[2] = DetermineArtefactInSlot(Globals.playerStats.equippedArtefact3[Globals.playerStats.selectedChar-1], _power);
		artefactsToFire[3] = DetermineArtefactInSlot(Globals.playerStats.equippedArtefact4[Globals.playerStats.selectedChar-1], _power);

		// Each matching slot rolls on its own, so two equipped artefacts with the same power can
		// both fire in one call; probability is a percentage, so 30 fires when the roll between 0
		// and 100 is below 30.
		for (int i = 0; i < artefactsToFire.Length; i++)
		{
			if (artefactsToFire[i] != null)
			{
				float probability = artefactsToFire[i].probability;
				if (Random.Range(0f,100f) < probability)
				{
					// The slot's own fired effect plays before the power-specific action.
					Player.instance.artefactSlots[i].ArtefactFiredEffect();
					switch (_power)
					{
					case ArtefactPower.p1_criticalStrike:
						FireCritical(Player.instance.artefactSlots[i].gameObject, artefactsToFire[i].strength, _monster);
						break;
					case ArtefactPower.p2_reduceEnemySTR:
						FireReduceEnemyStr(artefactsToFire[i].strength, _monster);
						break;
					case ArtefactPower.p3_healAfterAttack:
						FireHealAfterAttack(artefactsToFire[i].strength, _monster);
						break;
					case ArtefactPower.p4_poison:
						FirePoison(artefactsToFire[i].strength, _monster);
						break;
					case ArtefactPower.p5_reflectAttack:
						FireReflectAttack(artefactsToFire[i].strength, _monster);
						break;
					case ArtefactPower.p7_stun:
						FireStunEnemy(_monster);
						break;
					case ArtefactPower.p8_doubleHit:
						FireDoubleHit(Player.instance.artefactSlots[i].gameObject, artefactsToFire[i].strength, _monster);
						break;
					case ArtefactPower.p10_hitMonstersAround:
						FireHitMonstersAround(artefactsToFire[i].strength, _monster);
						break;
					case ArtefactPower.p11_hitNewlyAppearedMonsters:
						FireNewlyAppearedMonsters(_monster.location, artefactsToFire[i]);
						break;
					case ArtefactPower.p14_block:
						Player.instance.attackBlocked = true;
						break;
					case ArtefactPower.p17_shield:
						Player.instance.SetArtefactShield(artefactsToFire[i].strength);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the artefact only if the slot is not empty (0), an artefact with that index exists,
	/// it is unlocked and it has the given power; otherwise it returns null.
	/// </summary>
	Artefact DetermineArtefactInSlot(byte _equippedArtefact, ArtefactPower _power)
	{
		Artefact artefact = null;
		if (_equippedArtefact > 0)
		{
			Artefact artefactInSlot = FindArtefactByIndex(_equippedArtefact);
			if (artefactInSlot != null)
			{
				if (artefactInSlot.unlocked == true)
				{
					if (artefactInSlot.artefactPower == _power)
					{
						artefact = artefactInSlot;
					}
				}
			}
		}
		return artefact;
	}


	// actions per turn ----------------------------------------------------------------
	
	public void ActionsPerTurn()
	{
		// The slot scan is skipped when none of the per-turn flags from the last
		// RefreshArtefactsStates is set.
		if ((poisonArtefactEquipped == true) || (clickableArtefactEquipped == true) || (stunArtefactEquipped == true) || (seeingEyeEquipped == true) || (countDownArtefactEquipped == true))
		{
			for (int i = 0; i < 4; i++)
			{
				Artefact artefact = InventoryManager.instance.ArtefactInSlot(i+1);
				if (artefact != null)
				{
					// Player-triggered and countdown artefacts tick their slot's countdown once
					// per turn.
					if ((artefact.triggeredByPlayer == true) || (artefact.countDown == true))
					{
						Player.instance.artefactSlots[i].CountDown();
					}
					if (artefact.artefactPower == ArtefactPower.p4_poison)
					{
						// Poison and stun act every turn through AreaManager on all monsters, not
						// only on the one that was hit.
						AreaManager.instance.HitAllMonsters(artefact.strength, artefact);
					}
					if (artefact.artefactPower == ArtefactPower.p7_stun)
					{
						AreaManager.instance.ApplyArtefactToAllEnemies(artefact, 1);
					}
				}
			}
			// The enemies are hidden again on the turn the counter reaches zero; from 2 it goes 1
			// and then 0, hiding them on the second call.
			if (seeingEyeCountDown > 0)
			{
				seeingEyeCountDown--;
				if (seeingEyeCountDown == 0)
				{
					AreaManager.instance.ShowHideEnemies(false);
				}
			}
		}

		// Rage and shield counters drop by one per turn whatever artefacts are equipped, and they
		// stop at zero.
		if (Player.instance.rage1 > 0)
		{
			Player.instance.rage1--;
		}
		if (Player.instance.rage2 > 0)
		{
			Player.instance.rage2--;
		}

		if (Player.instance.shield1 > 0)
		{
			Player.instance.shield1--;
		}
	}

	// specific artefacts effects ------------------------------------------------------

	void FireCritical(GameObject _startPoint, int _strengthCoef, MonsterLocation _monster)
	{
		// Multiplies the fight's working strength, so 12 with coefficient 2 becomes 24; it then
		// points the lightning bolt from the slot to the monster and enables the component so that
		// Update drives the bolt.
		Globals.actualPlayersStrength *= _strengthCoef;
		SoundManager.instance.PlaySoundLightningCritical();
		StartCoroutine(ShowDelayedHitInfo(_monster.location, "    critical", Color.white));
		currentlyPlaying = EffectType.lightning;
		lightningEffect.StartObject = _startPoint;
		lightningEffect.EndObject = _monster.gameObject;
		enabled = true;
	}

	void FireReduceEnemyStr(int _strength, MonsterLocation _monster)
	{
		// Drains strength but never below 1, so 3 minus 5 is clamped to 1.
		int newStrength = _monster.monsterStrength - _strength;
		if (newStrength < 1)
		{
			newStrength = 1;
		}
		_monster.monsterStrength = newStrength;
		if (_monster.monsterStrength < 1)
		{
			_monster.monsterStrength = 1;
		}
		_monster.RefreshStats(true, true);
		SoundManager.instance.PlaySoundArtefactFired();
		StartCoroutine(ShowDelayedHitInfo(_monster.location, "    strength drain", Color.white));
	}

	void FireHealAfterAttack(float _strength, MonsterLocation _monster)
	{
		// Heals a percentage of a total made of base HP plus total armor power: (100 + 20) * 10 /
		// 100 = 12 HP.
		int baseHP = (int)Globals.playerStats.HP[Globals.playerStats.selectedChar - 1];
		int armorPowerTotal = EquipmentManager.instance.ArmorPowerTotal();

		RewardsManager.instance.RewardHP(Mathf.RoundToInt((baseHP + armorPowerTotal)*(_strength/100f)));
		SoundManager.instance.PlaySoundArtefactFired();
	}
	
	void FirePoison(float _strength, MonsterLocation _monster)
	{
		_monster.poisoned = true;
		SoundManager.instance.PlaySoundArtefactFired();
	}
	
	void FireReflectAttack(float _strength, MonsterLocation _monster)
	{
		if (_monster != null)
		{
			// The reflected hit waits 0.15 s in the coroutine, while the text appears after its
			// own random delay.
			StartCoroutine(FireReflectAttackCoroutine(_strength, _monster));
			StartCoroutine(ShowDelayedHitInfo(_monster.location, "    reflected", Color.white));
		}
	}
	
	IEnumerator FireReflectAttackCoroutine(float _strength, MonsterLocation _monster)
	{
		// Computed before the wait from the monster's strength times 5 over its initial HP;
		// strength 4 and 40 HP give 0.5, which is passed on as RoundToInt(50) + 1 = 51.
		float koef = (_monster.monsterStrength * 5f) / (_monster.monsterInitialHP);
		
		yield return new WaitForSeconds(0.15f);
		
		_monster.WasHit(false, new FightManager.FinishedAttack(_monster.FinishAttackOnMonster), false, Mathf.RoundToInt(koef*100f)+1);
		SoundManager.instance.PlaySoundArtefactFired();
	}

	public void PrepareClickableArtefact(ArtefactSlot _artefactSlot)
	{
		Artefact artefact = InventoryManager.instance.ArtefactInSlot(_artefactSlot.index);
		if (artefact != null)
		{
			switch (artefact.artefactPower)
			{
				// A fireball needs a target, so it only shows the prompt and stores the artefact
				// and slot for FireClickableArtefact; the other powers act at once.
				case ArtefactPower.p6_fireball:
					ObjectLinks.instance.dungeonMessage.Show("Select target monster", -1, null, false);
					artefactReadyToFire = artefact;
					tappedArtefactSlot = _artefactSlot;
					break;
				case ArtefactPower.p9_demoralize:
					SoundManager.instance.PlaySoundArtefactFired();
					AreaManager.instance.ApplyArtefactToAllEnemies(artefact, 2);
					break;
				case ArtefactPower.p12_seeingEye:
					seeingEyeCountDown = artefact.strength;
					AreaManager.instance.ShowHideEnemies(true);
					SoundManager.instance.PlaySoundArtefactFired();
					break;
				case ArtefactPower.p15_massAttack:
					AreaManager.instance.HitAllMonsters(0, artefact);
					break;
				case ArtefactPower.p16_heal:
					RewardsManager.instance.RewardHP(artefact.strength);
					SoundManager.instance.PlaySoundHealth();
					break;
			}

		}
	}

	public void FireClickableArtefact(MonsterLocation _monster)
	{
		// Does nothing unless a fireball was prepared; the pending artefact is not cleared here,
		// LocationClicked does that.
		if (artefactReadyToFire != null)
		{
			switch (artefactReadyToFire.artefactPower)
			{
			case ArtefactPower.p6_fireball:
				// Fireball damage is the artefact strength over the monster's initial HP, so 10/40
				// = 0.25 becomes 26.
				float koef = (float)artefactReadyToFire.strength/(_monster.monsterInitialHP);
				currentlyPlaying = EffectType.fireball;
				fireballEffect.StartObject = tappedArtefactSlot.gameObject;
				fireballEffect.EndObject = _monster.gameObject;
				// Enabling the component lets Update trigger the fireball bolt for its frame
				// count.
				enabled = true;
				_monster.WasHit(false, new FightManager.FinishedAttack(_monster.FinishAttackOnMonster), false, Mathf.RoundToInt(koef*100f)+1);
				break;
			}
		}
	}

	void FireStunEnemy(MonsterLocation _monster)
	{
		// Sets stunnedFor to 4; while it is above zero, FightManager lets the player strike first
		// and skips the monster's attack.
		_monster.stunnedFor = 4;
		SoundManager.instance.PlaySoundArtefactFired();
	}

	void FireDoubleHit(GameObject _startPoint, int _strengthCoef, MonsterLocation _monster)
	{
		// Uses the current Globals.actualPlayersStrength, so a critical fired earlier in this
		// fight raises it too; strength 24 against 60 HP gives 0.4, which is passed as 41.
		float koef = (float)Globals.actualPlayersStrength/(_monster.monsterInitialHP);
		_monster.WasHit(false, new FightManager.FinishedAttack(_monster.FinishAttackOnMonster), false, Mathf.RoundToInt(koef*100f)+1);
		SoundManager.instance.PlaySoundArtefactFired();
		StartCoroutine(ShowDelayedHitInfo(_monster.location, "    double strike", Color.white));
	}

	void FireHitMonstersAround(int _strength, MonsterLocation _monster)
	{
		// Uses Player.instance.strength, the base value, and not the fight's working strength.
		AreaManager.instance.HitMonstersAround(_monster.location, Player.instance.strength);
		SoundManager.instance.PlaySoundArtefactFired();
	}

	public void FireNewlyAppearedMonsters(Location _location, Artefact _artefact)
	{
		MonsterLocation _monster = _location.monsterLocation;
		// Only a location that holds a monster is struck; the line hit uses half the factor, so
		// 0.4 gives 41 on this monster and 21 along the line.
		if (_monster.monster != null)
		{
			float koef = (float)Globals.actualPlayersStrength/(_monster.monsterInitialHP);
			_monster.WasHit(false, new FightManager.FinishedAttack(_monster.FinishAttackOnMonster), false, Mathf.RoundToInt(koef*100f)+1);

			AreaManager.instance.HitMonstersInLine(_location, _artefact, Mathf.RoundToInt(koef*50f)+1);
		}
		SoundManager.instance.PlaySoundArtefactFired();
		StartCoroutine(ShowDelayedHitInfo(_monster.location, "    shadow strike", Color.white));
	}

	// other ---------------------------------------------------------------------------
	
	void OnEnable()
	{
		// Resets the frame budget each time the component goes from disabled to enabled, which the
		// Fire methods cause by setting enabled.
		count = 15;
	}
	
	void Update()
	{
		// Triggers the chosen bolt once per frame; after 15 frames the effect is reset and the
		// component disables itself, which also stops Update.
		switch (currentlyPlaying)
		{
		case EffectType.lightning:
			lightningEffect.Trigger();
			break;
		case EffectType.fireball:
			fireballEffect.Trigger();
			break;
		}
		count--;
		
		if (count == 0)
		{
			currentlyPlaying = EffectType.nothing;
			enabled = false;
		}
	}

	public Artefact FindArtefactByIndex(int _index)
	{
		// Linear search that keeps the first artefact whose index matches; it returns null when
		// none matches.
		Artefact artefact = null;

		for (int i = 0; i < EquipmentManager.instance.artefacts.Length; i++)
		{
			if (artefact == null)
			{
				if (EquipmentManager.instance.artefacts[i].index == _index)
				{
					artefact = EquipmentManager.instance.artefacts[i];
				}
			}
		}
		return artefact;
	}
	
	IEnumerator ShowDelayedHitInfo(Location _location, string _text, Color _color)
	{
		// A random delay of 0.1 to 0.75 s keeps several hit texts from one exchange from appearing
		// at the same moment.
		yield return new WaitForSeconds(Random.Range(0.1f, 0.75f));
		MonstersManager.instance.ShowHitInfo(_location, 0, _text, false, _color);
	}

	public void LocationClicked()
	{
		// Cancels a pending fireball target selection and hides selectMonsterText.
		selectMonsterText.enabled = false;
		artefactReadyToFire = null;
		tappedArtefactSlot = null;
	}

	public bool CanArtefactBeUpgraded(Artefact _artefact)
	{
		// Requires enough gold for the price from Calculations and a stored level below 50, read
		// from the artefacts byte array at index-1.
		int price = Calculations.ArtefactUpgradeRequiredGold(_artefact);
		
		return (Globals.playerStats.gold >= price) && (Globals.playerStats.artefacts[_artefact.index - 1] < 50);
	}


}
