/*
 * Drives the game scene end to end, one fact per feature, by writing a save file, building the
 * scene and sending tap, key and run commands to Host. Each test then reads Engine's text dump of
 * the screen or inspects manager instances and player stats directly. Start, Restart and
 * StartDungeon are the setup steps every test calls first, and Monster and LastMonster pin a
 * floor's monster to known stats. The tests share static state such as PlayerPrefs.path, the
 * manager instances and Globals, so they must not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, through the scene as play/ builds and runs it.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Builds and starts the scene on a save of key=value lines.
	/// </summary>
	internal static void Start(params string[] _save)
	{
		// A fresh temporary file per test keeps a save written by one test from leaking into the
		// next.
		PlayerPrefs.path = Path.GetTempFileName();
		File.WriteAllLines(PlayerPrefs.path, _save);
		Restart();
	}

	internal static void Restart()
	{
		PlayerPrefs.path = PlayerPrefs.path;
		// The scene is rebuilt before Host starts, so Restart reloads whatever the save file holds
		// at that moment, which is how the daily chest test checks persistence.
		Scene.Build();
		Host.Start();
	}

	internal static void StartDungeon(params string[] _save)
	{
		Start(_save);
		Tap("play");
		Tap("Dungeon 1");
	}

	internal static void Tap(string _name)
	{
		// Host.Command answers with an empty string when the tap is accepted; a disabled target
		// answers with text, as the Dungeon 2 check relies on.
		Assert.Equal("", Host.Command("tap " + _name));
	}

	internal static string Screen()
	{
		return Engine.Screen();
	}

	/// <summary>
	/// The first monster of the floor, shown, with these stats.
	/// </summary>
	internal static MonsterLocation Monster(int _hp, int _strength)
	{
		// The first location holding a monster is picked, so it is the same one on every run for a
		// given floor layout.
		MonsterLocation monster = AreaManager.instance.locations.First(l => l.monsterLocation.monster != null).monsterLocation;
		monster.location.Show();
		// Initial HP is set along with HP so that displays and revives based on the starting value
		// match the chosen stats.
		monster.monsterHP = monster.monsterInitialHP = _hp;
		monster.monsterStrength = _strength;
		return monster;
	}

	/// <summary>
	/// The first monster of the floor, as Monster gives it, once the others have died.
	/// </summary>
	internal static MonsterLocation LastMonster(int _hp, int _strength)
	{
		MonsterLocation monster = Monster(_hp, _strength);
		// The query is materialised with ToArray before any Die call, so the loop does not
		// enumerate the locations while deaths act on them.
		foreach (MonsterLocation other in AreaManager.instance.locations.Select(l => l.monsterLocation).Where(m => m.monster != null && m != monster).ToArray())
		{
			other.Die();
		}
		return monster;
	}

	[Fact]
	public void StartShowsTheMainMenuAndOpensTheFirstDungeon()
	{
		Start();
		Assert.Contains("gold \"0\"\ngems \"666,666\"", Screen());
		Assert.Contains("daily chest <chest> [tap]", Screen());
		Tap("play");
		Assert.Contains("Dungeon 1 <dungeon> [tap]\n  text \"Dungeon 1\"", Screen());
		Assert.Contains("Dungeon 2 <dungeon> [off]\n  left <lock>\n  text \"Locked\"", Screen());
		Assert.NotEqual("", Host.Command("tap Dungeon 2"));
	}

	[Fact]
	public void EnteringADungeonShowsTheFirstFloor()
	{
		StartDungeon();
		string screen = Screen();
		Assert.Contains("HP \"115 / 115\"\nstrength \"11\"", screen);
		Assert.Contains("progress fill 0.1", screen);
		Assert.Contains("floor \"Floor 1\"", screen);
		Assert.Contains("r1c1 <floor> [tap]", screen);
		Assert.Contains("r4c4 <hidden> [tap]", screen);
		Assert.DoesNotContain("play [tap]", screen);
	}

	[Fact]
	public void ExploringAndFightingClearsTheFloor()
	{
		StartDungeon();
		Tap("r2c2");
		Assert.False(AreaManager.instance.locations[5].hidden);
		// With strength 11 the player deals 11, so the monster goes from 20 to 9; its strength 2
		// takes the player from 115 to 113.
		MonsterLocation monster = LastMonster(20, 2);
		Tap(monster.location.name);
		Assert.Contains("hit " + monster.location.name + " \"-11\"", Screen());
		Assert.Contains("hit player \"-2\"", Screen());
		Assert.Contains("HP \"113 / 115\"", Screen());
		Assert.Contains("  HP \"9\"", Screen());
		// The second hit of 11 exceeds the 9 HP left, killing the floor's last monster, which
		// grants experience and advances to floor 2.
		Tap(monster.location.name);
		Assert.Contains("experience \"2\"", Screen());
		Assert.Contains("floor \"Floor 2\"", Screen());
		Assert.Contains("progress fill 0.2", Screen());
	}

	[Fact]
	public void PassiveArtefactsFireOnTheirEvents()
	{
		// The loaded entries equip the critical, poison and block artefacts; probability 100 makes
		// each fire on its event every time.
		StartDungeon("Artefacts0=1", "Artefacts3=1", "Artefacts12=1");
		foreach (Artefact artefact in EquipmentManager.instance.artefacts)
		{
			artefact.probability = 100f;
		}
		MonsterLocation monster = Monster(100, 1);
		Tap(monster.location.name);
		Assert.Contains("\"    critical\"", Screen());
		Assert.Contains("\"    blocked\"", Screen());
		Assert.Contains("HP \"115 / 115\"", Screen());
		// 22 from the critical strike, then 3 from the poison at the end of the turn.
		Assert.True(monster.poisoned);
		Assert.Equal(75, monster.monsterHP);
	}

	[Fact]
	public void AFireballIsArmedByItsSlotAndHitsTheNextMonsterTapped()
	{
		// Character 2 starts at 95 HP; the fireball takes the monster from 100 to 79, and the
		// armed slot is cleared after the shot.
		StartDungeon("SelectedChar=2", "Artefacts5=1");
		MonsterLocation monster = Monster(100, 1);
		Tap("artefact 1");
		Assert.Contains("message \"Select target monster\"", Screen());
		Assert.Contains("artefact 1 \"fireball (5)\" [off]", Screen());
		Tap(monster.location.name);
		Assert.Equal(79, monster.monsterHP);
		Assert.Contains("HP \"95 / 95\"", Screen());
		Assert.Null(ArtefactsManager.instance.artefactReadyToFire);
	}

	[Fact]
	public void TheChestOfTheLastFloorEndsTheDungeon()
	{
		StartDungeon();
		// Setting the floor to 10 makes the next cleared floor the last one, so its final monster
		// leaves a chest instead of advancing.
		Globals.actualDungeonFloor = 10;
		MonsterLocation monster = LastMonster(1, 1);
		Tap(monster.location.name);
		Assert.Contains(monster.location.name + " <chest> [tap]", Screen());
		// Each further tap steps the chest through its rewards: 2 gems (666,666 becomes 666,668),
		// one resource, then 400 to 600 gold.
		Tap(monster.location.name);
		Tap("chest");
		Assert.Contains("reward <gem>\n", Screen());
		Assert.Contains("amount \"2\"", Screen());
		Tap("chest");
		Assert.Matches("reward <(wood|iron|crystal)>", Screen());
		Tap("chest");
		Assert.Matches("amount \"(400|500|600)\"", Screen());
		Tap("chest");
		Assert.Matches("gold \"(400|500|600)\"\ngems \"666,668\"", Screen());
		Tap("play");
		Assert.Contains("Dungeon 2 <dungeon> [tap]", Screen());
		Assert.Contains("FinishedDungeons=1", File.ReadAllText(PlayerPrefs.path));
	}

	[Fact]
	public void TheDailyChestOpensThenCountsDownFromFourHours()
	{
		Start();
		Tap("daily chest");
		// Taps the chest until a tap is refused or four taps are spent, so the loop ends once
		// every reward screen is done.
		for (int i = 0; i < 4 && Host.Command("tap chest") == ""; i++)
		{
		}
		// One second of running lets the countdown start, so it shows just under four hours.
		Host.Run(1f);
		Assert.Contains("daily chest <chest> [off]", Screen());
		Assert.Matches("countdown \"3:59:5[0-9]\"", Screen());
		Assert.DoesNotContain("gold \"0\"", Screen());
		Restart();
		Assert.Contains("daily chest <chest> [off]", Screen());
	}

	[Fact]
	public void ADeadPlayerRevivesForGemsOrOnceByAnAd()
	{
		StartDungeon();
		// A 200-strength monster kills the player in one exchange, opening the revive window.
		MonsterLocation monster = Monster(1000, 200);
		Tap(monster.location.name);
		Assert.Contains("gems price \"5 (<color=#0F0>666,666</color>)\"", Screen());
		Assert.Contains("ad \"You can watch ad to revive with 50% of initial HP.\"", Screen());
		Tap("revive for gems");
		// Reviving restores half of the 115 initial HP, truncated to 57, for 5 gems.
		Assert.Contains("HP \"57 / 115\"", Screen());
		Assert.Equal(666661, Globals.playerStats.gems[0]);
		Tap(monster.location.name);
		// The gem price doubles to 10 after one paid revive.
		Assert.Contains("gems price \"10 (", Screen());
		Tap("watch ad");
		Assert.Contains("HP \"57 / 115\"", Screen());
		// With only 3 gems the 10-gem revive is refused, and the ad revive is already spent, so
		// both buttons turn off.
		Globals.playerStats.gems[0] = 3;
		Tap(monster.location.name);
		Assert.Contains("gems price \"10 (<color=#F00>3</color>)\"\nrevive for gems [off]", Screen());
		Assert.Contains("ad \"Sorry, no more revives available.\"\nwatch ad [off]", Screen());
		Tap("main menu");
		Assert.Contains("play [tap]", Screen());
	}

	[Fact]
	public void TheInGameMenuWarnsOfUpgradesAndClaimableQuests()
	{
		// 500 gold with one equipment level raised is enough to flag an upgrade in the in-game
		// menu.
		StartDungeon("Gold=500", "EquipmentLevels1=1");
		Assert.Contains("equipment warning \"upgrade ready\"", Screen());
		Assert.DoesNotContain("quests warning", Screen());
		Tap("leave");
		// The quest is completed while outside the dungeon; the warning appears only after
		// re-entering.
		LocalQuestManager.instance.EvaluateQuests(-1, ObjectLinks.instance.gemTreasure, 1);
		Tap("play");
		Tap("Dungeon 1");
		Assert.Contains("quests warning \"quest done\"", Screen());
	}

	[Fact]
	public void DungeonMessagesShowOneAtATimeAndGrantTheirGoldOnce()
	{
		Start();
		// Two messages are queued; only the first, which carries a 50 gold reward, shows at first.
		ObjectLinks.instance.dungeonMessage.Show("Gold found", 50, TreasureManager.instance.goldTreasure.treasureSprite, true);
		ObjectLinks.instance.dungeonMessage.Show("Select target monster", -1, null, false);
		Host.Run(1f);
		Assert.Contains("message \"Gold found\"\nreward <gold>\nreward amount \"50\"", Screen());
		// After two more seconds the first message has gone and the queued one is displayed.
		Host.Run(2f);
		Assert.Contains("message \"Select target monster\"\n", Screen());
		Host.Run(3f);
		Assert.DoesNotContain("message", Screen());
		// The gold is counted once even though the message stayed on screen over several updates.
		Assert.Equal(50, Globals.playerStats.gold);
	}

	[Fact]
	public void EscapeQuitsFromTheMenusOnlyAndSocialButtonsOpenTheirAddresses()
	{
		StartDungeon();
		// Escape inside a dungeon must not quit the application.
		Host.Command("key Escape");
		Assert.False(Application.quit);
		Tap("leave");
		Assert.Contains("play [tap]", Screen());
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// The social button reports what it opens on standard output, so output is captured and
		// restored before asserting.
		Console.SetOut(output);
		Tap("twitter");
		Console.SetOut(console);
		Assert.Equal("open https://twitter.com/ExampleStudioGames", output.ToString().Trim());
		Host.Command("key Escape");
		Assert.True(Application.quit);
	}

	[Fact]
	public void EquipmentAndArtefactRules()
	{
		Start("EquipmentLevels2=3", "Artefacts0=2");
		EquipmentManager equipmentManager = EquipmentManager.instance;
		Equipment[] equipment = equipmentManager.equipment;
		// Entry 2 of the loaded levels is helmet 1 (index 3); the other equipped items are at level 0.
		Assert.Equal(5, equipmentManager.EquipmentPower(equipment[1]));
		Assert.Equal(20, equipmentManager.EquipmentPower(equipment[2]));
		Assert.Equal(1, equipmentManager.WeaponsPower());
		equipment[0].weaponAddonToSTR = 0f;
		Assert.Equal(0, equipmentManager.WeaponsPower());
		Assert.Equal(30, equipmentManager.ArmorPowerTotal());
		Assert.Equal(1, equipmentManager.EquipmentTypeCount(Equipment.EquipmentType.helmet));
		Assert.True(equipmentManager.IsEquipped(equipment[0]));
		Assert.False(equipmentManager.IsEquipped(equipment[4]));
		Artefact critical = equipmentManager.artefacts[0];
		Artefact poison = equipmentManager.artefacts[3];
		Assert.True(equipmentManager.IsArtefactEquipped(critical));
		Assert.False(equipmentManager.IsArtefactEquipped(poison));
		// EnableArtefact's argument is one-based: 4 sets entry 3 to level 1, while 1 leaves the
		// already-owned entry 0 at level 2.
		equipmentManager.EnableArtefact(1);
		equipmentManager.EnableArtefact(4);
		Assert.Equal(new byte[] { 2, 0, 0, 1 }, Globals.playerStats.artefacts.Take(4));
		Globals.playerStats.gold = 299;
		// Upgrading the critical artefact from level 2 costs 300 gold, so 299 is refused and 300
		// allowed.
		Assert.False(ArtefactsManager.instance.CanArtefactBeUpgraded(critical));
		Globals.playerStats.gold = 300;
		Assert.True(ArtefactsManager.instance.CanArtefactBeUpgraded(critical));
		// At level 50 no upgrade is offered, however much gold is held.
		Globals.playerStats.artefacts[0] = 50;
		Globals.playerStats.gold = 100000;
		Assert.False(ArtefactsManager.instance.CanArtefactBeUpgraded(critical));
	}

	[Fact]
	public void TheImpWindowOpensAndItsCloseTurnsTheLocationOff()
	{
		StartDungeon();
		ImpWatchAd.instance.Show(AreaManager.instance.locations[0]);
		// A tenth of a second lets the window open before its contents are checked.
		Host.Run(0.1f);
		Assert.Contains("imp offer", Screen());
		Tap("close");
		Assert.DoesNotContain("imp offer", Screen());
		Assert.Contains("r1c1 <floor> [off]", Screen());
	}
}
