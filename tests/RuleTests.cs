/*
 * Tests game rules through the JobTests helpers. Each test starts a game or dungeon from
 * preference strings, then creates or finds monsters and taps screen elements by name. It then
 * checks the state of the shared singletons: Player, monsters, artefacts, managers and the saved
 * prefs file. Every test calls a Start helper first, before touching that shared state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, where they can break.
/// </summary>
public class RuleTests
{
	[Fact]
	public void TheStrongerSideStrikesFirstAndADeathEndsTheExchange()
	{
		JobTests.StartDungeon();
		MonsterLocation monster = JobTests.Monster(11, 5);
		JobTests.Tap(monster.location.name);
		Assert.Null(monster.monster);
		// The monster dies and the player ends at 115 HP.
		Assert.Equal(115, Player.instance.HP);

		monster = JobTests.Monster(100, 50);
		// A stunned monster does not strike back: it drops from 100 to 89 while the player's HP
		// stays at 115.
		monster.stunnedFor = 2;
		JobTests.Tap(monster.location.name);
		Assert.Equal(89, monster.monsterHP);
		Assert.Equal(115, Player.instance.HP);

		monster.stunnedFor = 0;
		// With 40 HP the player dies to the monster's blow, and the monster's unchanged 89 HP
		// shows the exchange stopped there.
		Player.instance.HP = 40;
		JobTests.Tap(monster.location.name);
		Assert.Equal(0, Player.instance.HP);
		Assert.Equal(89, monster.monsterHP);
		Assert.Contains("revive for gems [tap]", JobTests.Screen());
	}

	[Fact]
	public void LockedArtefactsFireNothingAndStrengthDrainStopsAtOne()
	{
		JobTests.StartDungeon("SelectedChar=2");
		foreach (Artefact artefact in EquipmentManager.instance.artefacts)
		{
			artefact.probability = 100f;
		}
		// Artefact 1 is shown as off, so even at 100 percent probability the monster keeps
		// strength 3.
		Assert.Contains("artefact 1 [off]", JobTests.Screen());
		MonsterLocation monster = JobTests.Monster(100, 3);
		JobTests.Tap(monster.location.name);
		Assert.Equal(3, monster.monsterStrength);
		Assert.Equal(92, Player.instance.HP);

		// Artefacts1=1 lets the drain fire: a drain of 5 on strength 3 leaves 1, not -2.
		JobTests.StartDungeon("SelectedChar=2", "Artefacts1=1");
		EquipmentManager.instance.artefacts[1].probability = 100f;
		EquipmentManager.instance.artefacts[1].strength = 5;
		monster = JobTests.Monster(100, 3);
		JobTests.Tap(monster.location.name);
		Assert.Equal(1, monster.monsterStrength);
		Assert.Contains("\"    strength drain\"", JobTests.Screen());
	}

	[Fact]
	public void SeeingEyeShowsHiddenMonstersUntilItsTurnsRunOut()
	{
		JobTests.StartDungeon("SelectedChar=4", "Artefacts11=1");
		MonsterLocation hidden = AreaManager.instance.locations.First(l => l.monsterLocation.monster != null).monsterLocation;
		JobTests.Tap("artefact 4");
		// The eye keeps the monster shown through three turns and hides it after the third
		// ActionsPerTurn.
		for (int turn = 0; turn < 3; turn++)
		{
			Assert.True(hidden.gameObject.activeSelf);
			ArtefactsManager.instance.ActionsPerTurn();
		}
		Assert.False(hidden.gameObject.activeSelf);
		Assert.True(hidden.location.hidden);
	}

	[Fact]
	public void TheDailyChestStaysLockedForFourHours()
	{
		// At 3.99 hours, 0.01 h (36 s) remains, so the countdown fits the 0:0m:ss pattern.
		JobTests.Start("LastTreasureGeneration=" + DateTime.Now.AddHours(-3.99).ToBinary());
		Assert.Contains("daily chest <chest> [off]", JobTests.Screen());
		Assert.Matches("countdown \"0:0[0-9]:[0-9][0-9]\"", JobTests.Screen());
		JobTests.Start("LastTreasureGeneration=" + DateTime.Now.AddHours(-4).ToBinary());
		Assert.Contains("daily chest <chest> [tap]", JobTests.Screen());
	}

	[Fact]
	public void ChestGoldIsTwoOrThreeTimesDailyAndFourToSixInADungeonAndIsSaved()
	{
		JobTests.Start();
		Globals.actualDungeon = 1;
		TreasureManager treasureManager = TreasureManager.instance;
		foreach (bool daily in new[] { true, false })
		{
			treasureManager.dailyReward = daily;
			// The gold gained is divided by 100 to get each multiplier. Across 200 claims the
			// distinct multipliers must be exactly {2,3} daily or {4,5,6} in a dungeon.
			int[] multipliers = Enumerable.Range(0, 200).Select(i =>
			{
				int gold = Globals.playerStats.gold;
				treasureManager.ClaimRewardGold();
				return (Globals.playerStats.gold - gold) / 100;
			}).Distinct().OrderBy(m => m).ToArray();
			Assert.Equal(daily ? new[] { 2, 3 } : new[] { 4, 5, 6 }, multipliers);
		}
		// The prefs file must hold the final gold total.
		Assert.Contains("Gold=" + Globals.playerStats.gold, File.ReadAllText(PlayerPrefs.path));
	}
}
