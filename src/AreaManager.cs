using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The dungeon: floors of a grid of locations, row by row, with monsters hidden on them; the last
/// floor ends with the chest.
/// </summary>
public class AreaManager : MonoBehaviour
{
	public static AreaManager instance;

	public GameObject dungeon;
	public Location[] locations;
	public int columns;
	public Monster[] monsters;
	public int monstersPerFloor;
	public int floorsCount = 10;
	public Sprite hiddenSprite;
	public Sprite floorSprite;
	public Sprite chestSprite;
	public Treasure chestTreasure;


	// init ------------------------------------------------------------------------------

	void Awake()
	{
		instance = this;
	}

	public void EnterDungeon()
	{
		dungeon.SetActive(true);
		Globals.actualDungeonFloor = 1;
		Player.instance.InitForGame(false);
		GameOverMenu.instance.InitForGame();
		ArtefactsManager.instance.RefreshArtefactsStates();
		TreasureManager.instance.ResetTreasurePrefabs();
		NewFloor();
		GameManager.instance.gameFader.Go(false, 1f, 0.5f, null);
	}

	/// <summary>
	/// Hides every location, shows the first and places monstersPerFloor monsters on the others;
	/// deeper dungeons bring stronger kinds and multiply their HP and strength.
	/// </summary>
	void NewFloor()
	{
		foreach (Location location in locations)
		{
			location.hidden = true;
			location.chest = false;
			location.image.sprite = hiddenSprite;
			location.button.interactable = true;
			location.monsterLocation.monster = null;
			location.monsterLocation.gameObject.SetActive(false);
		}
		int placed = 0;
		while (placed < monstersPerFloor)
		{
			MonsterLocation monsterLocation = locations[UnityEngine.Random.Range(1, locations.Length)].monsterLocation;
			if (monsterLocation.monster != null)
			{
				continue;
			}
			placed++;
			monsterLocation.monster = monsters[UnityEngine.Random.Range(0, Math.Min(Globals.actualDungeon + 1, monsters.Length))];
			monsterLocation.monsterHP = monsterLocation.monsterInitialHP = monsterLocation.monster.HP * Globals.actualDungeon;
			monsterLocation.monsterStrength = monsterLocation.monster.strength * Globals.actualDungeon;
			monsterLocation.poisoned = false;
			monsterLocation.stunnedFor = 0;
			monsterLocation.hitCount = 0;
			monsterLocation.nameText.text = monsterLocation.monster.name;
			monsterLocation.RefreshStats(true, true);
		}
		locations[0].Show();
		InGameMenu.instance.Refresh();
		InGameMenu.instance.ShowDungeonFloorInfo();
	}

	/// <summary>
	/// With no monster left the next floor follows after a moment; on the last floor the chest
	/// appears where the last monster fell.
	/// </summary>
	public void CheckFloorCleared(Location _lastLocation)
	{
		foreach (Location location in locations)
		{
			if (location.monsterLocation.monster != null)
			{
				return;
			}
		}
		if (Globals.actualDungeonFloor < floorsCount)
		{
			StartCoroutine(NextFloorCoroutine());
		}
		else
		{
			_lastLocation.chest = true;
			_lastLocation.Show();
		}
	}

	IEnumerator NextFloorCoroutine()
	{
		// Lets the exchange that killed the last monster finish first.
		yield return new WaitForSeconds(0.5f);
		Globals.actualDungeonFloor++;
		NewFloor();
	}

	/// <summary>
	/// Only a dungeon's chest counts; the daily chest closes through here too.
	/// </summary>
	public void SaveFinishInfo()
	{
		if (!TreasureManager.instance.dailyReward && (Globals.actualDungeon > Globals.playerStats.finishedDungeons))
		{
			Globals.playerStats.finishedDungeons = Globals.actualDungeon;
			LoadSave.SaveFinishedDungeons(true);
			SelectDungeon.instance.Init();
		}
	}

	public void LeaveDungeon()
	{
		GameManager.instance.FinishGame();
	}

	public void Deactivate()
	{
		foreach (Location location in locations)
		{
			location.monsterLocation.monster = null;
		}
		ArtefactsManager.instance.LocationClicked();
		dungeon.SetActive(false);
	}

	// locations -------------------------------------------------------------------------

	public bool NextToShown(Location _location)
	{
		foreach (Location location in locations)
		{
			if (!location.hidden && AreNeighbours(location, _location))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Neighbours touch by a side or a corner.
	/// </summary>
	bool AreNeighbours(Location _a, Location _b)
	{
		int a = Array.IndexOf(locations, _a);
		int b = Array.IndexOf(locations, _b);
		return (a != b) && (Math.Abs(a / columns - b / columns) <= 1) && (Math.Abs(a % columns - b % columns) <= 1);
	}

	bool InLine(Location _a, Location _b)
	{
		int a = Array.IndexOf(locations, _a);
		int b = Array.IndexOf(locations, _b);
		return (a != b) && ((a / columns == b / columns) || (a % columns == b % columns));
	}

	IEnumerable<MonsterLocation> ShownMonsters()
	{
		foreach (Location location in locations)
		{
			if (!location.hidden && (location.monsterLocation.monster != null))
			{
				yield return location.monsterLocation;
			}
		}
	}

	// artefacts ---------------------------------------------------------------------------

	/// <summary>
	/// The strength as a percent of the monster's initial HP, plus one, as WasHit takes it.
	/// </summary>
	int PercentOf(int _strength, MonsterLocation _monster)
	{
		return Mathf.RoundToInt(_strength * 100f / _monster.monsterInitialHP) + 1;
	}

	void Hit(MonsterLocation _monster, int _percent)
	{
		_monster.WasHit(false, new FightManager.FinishedAttack(_monster.FinishAttackOnMonster), false, _percent);
	}

	/// <summary>
	/// Poison hits only the poisoned monsters with its strength; other artefacts hit every shown
	/// monster, with the player's strength when _strength is 0.
	/// </summary>
	public void HitAllMonsters(int _strength, Artefact _artefact)
	{
		foreach (MonsterLocation monster in ShownMonsters())
		{
			if ((_artefact.artefactPower != ArtefactPower.p4_poison) || monster.poisoned)
			{
				Hit(monster, _strength == 0 ? 0 : PercentOf(_strength, monster));
			}
		}
	}

	/// <summary>
	/// 1: stunned monsters count down a turn; 2: every shown monster loses the artefact's strength,
	/// down to 1.
	/// </summary>
	public void ApplyArtefactToAllEnemies(Artefact _artefact, int _action)
	{
		foreach (MonsterLocation monster in ShownMonsters())
		{
			if ((_action == 1) && (monster.stunnedFor > 0))
			{
				monster.stunnedFor--;
			}
			if (_action == 2)
			{
				monster.monsterStrength = Math.Max(1, monster.monsterStrength - _artefact.strength);
				monster.RefreshStats(false, true);
			}
		}
	}

	/// <summary>
	/// Shows the monsters on hidden locations, or hides them again.
	/// </summary>
	public void ShowHideEnemies(bool _show)
	{
		foreach (Location location in locations)
		{
			if (location.hidden && (location.monsterLocation.monster != null))
			{
				location.monsterLocation.gameObject.SetActive(_show);
			}
		}
	}

	public void HitMonstersAround(Location _location, int _strength)
	{
		foreach (MonsterLocation monster in ShownMonsters())
		{
			if (AreNeighbours(monster.location, _location))
			{
				Hit(monster, PercentOf(_strength, monster));
			}
		}
	}

	public void HitMonstersInLine(Location _location, Artefact _artefact, int _percent)
	{
		foreach (MonsterLocation monster in ShownMonsters())
		{
			if (InLine(monster.location, _location))
			{
				Hit(monster, _percent);
			}
		}
	}
}
