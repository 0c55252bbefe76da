// The game's scene, built in code as the Unity scene holds it: its objects and components, plain
// data in their inspector fields, and each button wired to the handler the scene calls.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DigitalRuby.LightningBolt;

public static class Scene
{
	/// <summary>
	/// Every object the builder creates goes through here. A null _parent leaves the object at the
	/// top level. With _active false it starts inactive, as the hidden windows, the data holder and
	/// the dungeon grid do.
	/// </summary>
	static GameObject Make(string _name, Transform _parent, bool _active = true)
	{
		GameObject gameObject = new GameObject(_name);
		gameObject.transform.parent = _parent;
		gameObject.SetActive(_active);
		return gameObject;
	}

	/// <summary>
	/// Makes the object and adds the one component the caller needs, so fields are wired to
	/// components. Reach the object itself through gameObject.
	/// </summary>
	static T Add<T>(string _name, Transform _parent, bool _active = true) where T : Component, new()
	{
		return Make(_name, _parent, _active).AddComponent<T>();
	}

	/// <summary>
	/// With no _text given, the label starts empty.
	/// </summary>
	static Text Label(string _name, Transform _parent, string _text = "")
	{
		Text text = Add<Text>(_name, _parent);
		text.text = _text;
		return text;
	}

	static Image Picture(string _name, Transform _parent, string _sprite)
	{
		Image image = Add<Image>(_name, _parent);
		// A null _sprite leaves the image with no sprite, as for the progress bar and the chest
		// reward. Any other string makes a new Sprite with that name.
		image.sprite = _sprite == null ? null : new Sprite(_sprite);
		return image;
	}

	/// <summary>
	/// Adds a Button and registers the calls as onClick listeners in the order given. The object's
	/// name is what Host.Tap matches, so every name passed to Make or Add here is what a typed
	/// command uses, for example "tap facebook".
	/// </summary>
	static Button Tap(GameObject _gameObject, params UnityAction[] _calls)
	{
		Button button = _gameObject.AddComponent<Button>();
		foreach (UnityAction call in _calls)
		{
			button.onClick.AddListener(call);
		}
		return button;
	}

	/// <summary>
	/// A MenuWindow on an active object, with its hidden window as the child to fill.
	/// </summary>
	static MenuWindow Window(string _name, Transform _parent)
	{
		MenuWindow menuWindow = Add<MenuWindow>(_name, _parent);
		// The inner window shares the outer object's name and starts inactive, so its children
		// stay out of sight until it is activated.
		menuWindow.window = Make(_name, menuWindow.transform, false);
		return menuWindow;
	}

	static T Prefab<T>(string _name) where T : Component, new()
	{
		// Made like any top-level object, then removed from Engine.roots. The returned component
		// is the handle the caller keeps.
		T component = Add<T>(_name, null);
		Engine.roots.Remove(component.gameObject);
		return component;
	}

	static Treasure Treasure(string _name, Transform _parent, int _index, int _weight)
	{
		// The weight drives Area.FindTreasureByWeight and the chest amounts in Calculations. The
		// sprite is named after the treasure.
		Treasure treasure = Add<Treasure>(_name, _parent);
		treasure.index = _index;
		treasure.weight = _weight;
		treasure.treasureSprite = new Sprite(_name);
		return treasure;
	}

	public static void Build()
	{
		// Starts with Engine.Reset, then creates every object, wires the fields and registers the
		// button listeners. Program calls this before Host.Start, which loads and runs the first
		// second of frames.
		Engine.Reset();
		// An inactive holder for the equipment, artefacts and treasures. They are read as values
		// and kept out of sight.
		Transform data = Make("data", null, false).transform;
		// All managers share one object, each added once. Those that set a static instance in
		// Awake are reached by the rest of the game through it.
		GameObject managers = new GameObject("managers");
		GameManager gameManager = managers.AddComponent<GameManager>();
		EquipmentManager equipmentManager = managers.AddComponent<EquipmentManager>();
		TreasureManager treasureManager = managers.AddComponent<TreasureManager>();
		ArtefactsManager artefactsManager = managers.AddComponent<ArtefactsManager>();
		managers.AddComponent<FightManager>();
		AreaManager areaManager = managers.AddComponent<AreaManager>();
		MonstersManager monstersManager = managers.AddComponent<MonstersManager>();
		managers.AddComponent<RewardsManager>();
		managers.AddComponent<InventoryManager>();
		ObjectLinks objectLinks = managers.AddComponent<ObjectLinks>();
		managers.AddComponent<ShopManager>();
		LocalQuestManager localQuestManager = managers.AddComponent<LocalQuestManager>();
		managers.AddComponent<QuestsManager>();
		SelectDungeon selectDungeon = managers.AddComponent<SelectDungeon>();
		MainMenu mainMenu = managers.AddComponent<MainMenu>();
		CharacterInfo characterInfo = managers.AddComponent<CharacterInfo>();
		InGameMenu inGameMenu = managers.AddComponent<InGameMenu>();
		GameOverMenu gameOverMenu = managers.AddComponent<GameOverMenu>();
		ImpWatchAd impWatchAd = managers.AddComponent<ImpWatchAd>();
		Player player = managers.AddComponent<Player>();
		DungeonMessage dungeonMessage = managers.AddComponent<DungeonMessage>();

		// Data: 12 equipment items (weapon, armor, helmet, shield by turns), 16 artefacts, treasures.
		equipmentManager.equipment = new Equipment[12];
		// This array has its own order, not the order of EquipmentType.
		Equipment.EquipmentType[] equipmentTypes = { Equipment.EquipmentType.weapon, Equipment.EquipmentType.armor, Equipment.EquipmentType.helmet, Equipment.EquipmentType.shield };
		for (int i = 0; i < 12; i++)
		{
			// The type comes from i % 4 and the tier from i / 4 + 1. For example, i = 5 makes
			// "armor 2" with index 6.
			Equipment equipment = Add<Equipment>(equipmentTypes[i % 4] + " " + (i / 4 + 1), data);
			// Indexes are 1-based, so Equipment.level reads equipmentLevels[index - 1], which is
			// entry i.
			equipment.index = i + 1;
			equipment.equipmentType = equipmentTypes[i % 4];
			equipment.weaponAddonToSTR = 2f;
			equipment.weaponAddonToArtefact = 0.5f;
			equipment.equipmentSprite = new Sprite(equipment.name);
			equipmentManager.equipment[i] = equipment;
		}
		// Probability and strength of each power, in ArtefactPower's order; strength is a multiplier,
		// a percent, HP, or turns, as the power reads it.
		float[] probabilities = { 20f, 30f, 30f, 25f, 25f, 0f, 20f, 20f, 0f, 25f, 30f, 0f, 20f, 0f, 0f, 15f };
		// strengths[i] pairs with probabilities[i] and the i-th ArtefactPower. Both tables need at
		// least as many entries as the enum has values, or the loop below runs past their end.
		int[] strengths = { 2, 1, 10, 2, 0, 20, 0, 0, 1, 0, 0, 3, 0, 0, 20, 2 };
		// Enum.GetValues returns the powers sorted by their numeric value, which is the order the
		// two tables follow.
		ArtefactPower[] powers = (ArtefactPower[])Enum.GetValues(typeof(ArtefactPower));
		equipmentManager.artefacts = new Artefact[powers.Length];
		for (int i = 0; i < powers.Length; i++)
		{
			// The name is the power's text after its first underscore, so p4_poison becomes
			// "poison". With no underscore, IndexOf gives -1 and the whole text is kept.
			Artefact artefact = Add<Artefact>(powers[i].ToString().Substring(powers[i].ToString().IndexOf('_') + 1), data);
			artefact.index = i + 1;
			artefact.artefactPower = powers[i];
			artefact.probability = probabilities[i];
			artefact.strength = strengths[i];
			// A power with probability 0 never fires by chance, so it is marked for the player to
			// trigger. ArtefactSlot makes its button interactable only for such artefacts.
			artefact.triggeredByPlayer = probabilities[i] == 0f;
			equipmentManager.artefacts[i] = artefact;
		}
		// These weights feed Calculations. In dungeon 2 a gem chest gives 1 + 2*100/100 = 3 gems,
		// and wood gives 1 + 2*60/10 = 13.
		Treasure gem = Treasure("gem", data, 0, 100);
		Treasure wood = Treasure("wood", data, 0, 60);
		treasureManager.gems = new[] { gem };
		// The material weights 60, 30 and 10 sum to 100. Area.FindTreasureByWeight therefore picks
		// wood, iron and crystal with chances of 60, 30 and 10 percent.
		treasureManager.materials = new[] { wood, Treasure("iron", data, 1, 30), Treasure("crystal", data, 2, 10) };
		treasureManager.goldTreasure = Treasure("gold", data, 0, 1);
		treasureManager.dailyRewardTreasure = Treasure("daily chest", data, 0, 1);
		areaManager.chestTreasure = Treasure("dungeon chest", data, 0, 1);
		objectLinks.gemTreasure = gem;
		localQuestManager.questTreasures = new[] { gem, wood };
		// The two arrays pair by position: goal 1 sits with the gem and goal 10 with wood.
		localQuestManager.questGoals = new[] { 1, 10 };

		gameManager.allScreenFader = Add<Image>("screen fader", null).gameObject.AddComponent<Fader>();
		gameManager.gameFader = Add<Image>("game fader", null).gameObject.AddComponent<Fader>();
		gameManager.titleScreen = Add<TitleScreen>("title", null);
		// The audio object is made as a prefab, outside Engine.roots. It gets a SoundManager and
		// is handed to the GameManager.
		GameObject immortals = Prefab<AudioSource>("immortals").gameObject;
		immortals.AddComponent<SoundManager>();
		gameManager.immortals = immortals;

		// Main menu: the character's area, gold and gems, play and the social buttons.
		mainMenu.menuWindow = Window("main menu", null);
		Transform menu = mainMenu.menuWindow.window.transform;
		// Each area gets its own Area component, but all four share the same gem and material
		// arrays rather than copies.
		mainMenu.menuAreas = new MenuArea[4];
		for (int i = 0; i < 4; i++)
		{
			MenuArea menuArea = Picture("area " + (i + 1), menu, "area " + (i + 1)).gameObject.AddComponent<MenuArea>();
			menuArea.area = menuArea.gameObject.AddComponent<Area>();
			menuArea.area.gemsInArea = treasureManager.gems;
			menuArea.area.materialsInArea = treasureManager.materials;
			mainMenu.menuAreas[i] = menuArea;
		}
		characterInfo.goldText = Label("gold", menu);
		characterInfo.gemsText = Label("gems", menu);
		Tap(Make("facebook", menu), gameManager.OpenFacebook);
		Tap(Make("twitter", menu), gameManager.OpenTwitter);
		Tap(Make("google play", menu), gameManager.OpenGooglePlay);

		DailyReward dailyReward = Add<DailyReward>("daily reward", null);
		Transform daily = dailyReward.transform;
		dailyReward.moveScript = daily.gameObject.AddComponent<MenuMoveTo>();
		dailyReward.chestAnim = daily.gameObject.AddComponent<Animation>();
		dailyReward.chestIcon = Picture("daily chest", daily, "chest");
		// Two objects are named "daily chest", the treasure and this icon. Host.Tap takes the
		// first one with a Button, which is this icon.
		dailyReward.chestButton = Tap(dailyReward.chestIcon.gameObject, dailyReward.PickReward);
		dailyReward.floatScript = Picture("lock", daily, "lock").gameObject.AddComponent<RectTransformFloat>();
		dailyReward.counterImage = Picture("clock", daily, "clock");
		dailyReward.counterText = Label("countdown", daily);

		// The dungeon list, filled by SelectDungeon.Init from the item prefab.
		selectDungeon.menuWindow = Window("dungeon list", null);
		Transform list = selectDungeon.menuWindow.window.transform;
		// The play button sits in the main menu but opens the dungeon list. Lambdas are used
		// because Show and Hide take an argument.
		Tap(Make("play", menu), () => selectDungeon.menuWindow.Show(0f));
		Tap(Make("back", list), () => selectDungeon.menuWindow.Hide(0f));
		selectDungeon.itemsRoot = list;
		selectDungeon.itemHeight = 100f;
		selectDungeon.dungeonsCount = 5;
		DungeonsListItem item = Prefab<DungeonsListItem>("dungeon item");
		// This cast, and the ones for the chest and game over content, require that transform to
		// be a RectTransform.
		item.rt = (RectTransform)item.transform;
		item.itemImage = item.gameObject.AddComponent<Image>();
		item.itemImage.sprite = new Sprite("dungeon");
		item.button = Tap(item.gameObject, item.GoPlay);
		item.leftImage = Picture("left", item.transform, "lock");
		item.text = Label("text", item.transform);
		item.rightImage = Picture("right", item.transform, "lock");
		selectDungeon.itemPrefab = item.gameObject;

		// In the dungeon: the player's stats and artefact slots, the floor info, the grid.
		inGameMenu.inGameStats = Add<MenuMoveTo>("stats", null, false);
		Transform stats = inGameMenu.inGameStats.transform;
		player.hpText = Label("HP", stats);
		player.strengthText = Label("strength", stats);
		player.experienceText = Label("experience", stats);
		player.artefactSlots = new ArtefactSlot[4];
		for (int i = 0; i < 4; i++)
		{
			ArtefactSlot slot = Add<ArtefactSlot>("artefact " + (i + 1), stats);
			// The index is 1-based to match ArtefactSlot.Refresh. Refresh passes it to
			// InventoryManager.ArtefactInSlot, which reads slots[index - 1].
			slot.index = i + 1;
			slot.slotText = slot.gameObject.AddComponent<Text>();
			slot.firedAnim = slot.gameObject.AddComponent<Animation>();
			// The text and button sit on the slot's own object, so "tap artefact 2" taps the slot.
			// Its button is interactable only for a player-triggered artefact whose countdown is
			// at 0.
			slot.button = Tap(slot.gameObject, slot.Tap);
			player.artefactSlots[i] = slot;
		}
		inGameMenu.gameInfoPanel = Add<MenuMoveTo>("game info", null, false);
		Transform info = inGameMenu.gameInfoPanel.transform;
		inGameMenu.dungeonInfo = Picture("progress", info, null);
		inGameMenu.backButton = Tap(Make("leave", info), areaManager.LeaveDungeon);
		objectLinks.equipmentWarning = Label("equipment warning", info, "upgrade ready").gameObject;
		objectLinks.questsWarning = Label("quests warning", info, "quest done").gameObject;
		artefactsManager.selectMonsterText = Label("select monster", info, "Select target monster");
		// The component is disabled, not the object, so only the text is hidden.
		artefactsManager.selectMonsterText.enabled = false;
		inGameMenu.bottomBgr = Add<MenuMoveTo>("bottom", null, false);
		inGameMenu.topBgr = Add<MenuMoveTo>("top", null, false);
		inGameMenu.dungeonFloorInfo = Add<FadeScaleMove>("floor", null);
		inGameMenu.dungeonFloorInfo.gameObject.AddComponent<Text>();
		inGameMenu.questsInGame = Make("quests", null);
		inGameMenu.characterIcon = Make("character", null);
		artefactsManager.lightningEffect = Add<LightningBoltScript>("lightning", null);
		artefactsManager.fireballEffect = Add<LightningBoltScript>("fireball", null);

		areaManager.dungeon = Make("dungeon", null, false);
		// This must match the 4 used in the loop below. AreNeighbours and InLine turn an index
		// into a row (index / columns) and a column (index % columns). For example, index 6 is row
		// 1, column 2.
		areaManager.columns = 4;
		areaManager.locations = new Location[16];
		for (int i = 0; i < 16; i++)
		{
			// Names read row, then column. For example, i = 6 gives r2c3 at local position (200,
			// -100): 100 units per cell, with rows going down.
			Location location = Add<Location>("r" + (i / 4 + 1) + "c" + (i % 4 + 1), areaManager.dungeon.transform);
			location.transform.localPosition = new Vector3(i % 4 * 100f, i / 4 * -100f, 0f);
			location.image = location.gameObject.AddComponent<Image>();
			// Each location's own button opens it. NewFloor always shows locations[0] and places
			// monsters only at indexes 1 to 15.
			location.button = Tap(location.gameObject, location.Tap);
			location.monsterLocation = Add<MonsterLocation>("monster", location.transform);
			location.monsterLocation.location = location;
			location.monsterLocation.nameText = location.monsterLocation.gameObject.AddComponent<Text>();
			location.monsterLocation.hpText = Label("HP", location.monsterLocation.transform);
			location.monsterLocation.strengthText = Label("strength", location.monsterLocation.transform);
			areaManager.locations[i] = location;
		}
		// The kinds run weakest first. NewFloor picks among the first actualDungeon + 1 of them
		// and multiplies HP and strength by actualDungeon. So in dungeon 2, a bat has 24 HP and
		// strength 6.
		areaManager.monsters = new[]
		{
			new Monster { name = "rat", HP = 8, strength = 2 },
			new Monster { name = "bat", HP = 12, strength = 3 },
			new Monster { name = "skeleton", HP = 20, strength = 5 },
			new Monster { name = "ogre", HP = 40, strength = 8 },
			new Monster { name = "dragon", HP = 80, strength = 15 },
		};
		// NewFloor keeps drawing random places until it has placed this many monsters. The value
		// must therefore stay below the 15 places open to monsters.
		areaManager.monstersPerFloor = 3;
		areaManager.hiddenSprite = new Sprite("hidden");
		areaManager.floorSprite = new Sprite("floor");
		areaManager.chestSprite = new Sprite("chest");
		monstersManager.hitInfoRoot = Make("hits", areaManager.dungeon.transform).transform;
		monstersManager.hitInfoPrefab = Prefab<Text>("hit").gameObject;

		// The chest being opened, for the dungeon's chest and the daily one.
		treasureManager.chestPickingWindow = Window("chest window", null);
		Transform chestWindow = treasureManager.chestPickingWindow.window.transform;
		// The full-screen button and the chest both call TapOpenedChest, so either "tap screen" or
		// "tap chest" reaches it.
		treasureManager.allScreenButton = Tap(Make("screen", chestWindow), treasureManager.TapOpenedChest);
		treasureManager.chestPickingEffect = Add<FadeScaleMove>("chest", chestWindow);
		GameObject chest = treasureManager.chestPickingEffect.gameObject;
		treasureManager.chestRT = (RectTransform)chest.transform;
		treasureManager.chestPickingImage = chest.AddComponent<Image>();
		treasureManager.chestPickingButton = Tap(chest, treasureManager.TapOpenedChest);
		treasureManager.chestTapAnim = chest.AddComponent<Animation>();
		// The content starts inactive under the chest and holds the reward image and the amount.
		treasureManager.chestContent = Add<FadeScaleMove>("content", chest.transform, false);
		treasureManager.rewardImage = Picture("reward", treasureManager.chestContent.transform, null);
		treasureManager.treasureAmount = Add<FadeMove>("amount", treasureManager.chestContent.transform);
		treasureManager.treasureAmountText = treasureManager.treasureAmount.gameObject.AddComponent<Text>();
		treasureManager.equipmentRewardEffect = Add<FadeScale>("equipment reward", chestWindow, false);
		treasureManager.openedChestSprite = new Sprite("opened chest");
		treasureManager.chestRewardPS = Add<ParticleController>("reward particles", chestWindow);
		treasureManager.chestRewardPS.ps = treasureManager.chestRewardPS.gameObject.AddComponent<ParticleSystem>();
		treasureManager.treasurePrefabsRoot = Make("treasures", null).transform;
		treasureManager.treasurePrefab = Prefab<RectTransformFloat>("treasure").gameObject;

		// Game over, the imp's offer and the dungeon messages.
		gameOverMenu.menuWindow = Window("game over", null);
		Transform gameOver = gameOverMenu.menuWindow.window.transform;
		gameOverMenu.contentRT = (RectTransform)gameOver;
		gameOverMenu.contentRT.sizeDelta = new Vector2(400f, 500f);
		gameOverMenu.gemsText = Label("gems price", gameOver);
		gameOverMenu.gemsReviveButton = Tap(Make("revive for gems", gameOver), gameOverMenu.RevivePlayerForGems);
		gameOverMenu.adText = Label("ad", gameOver);
		gameOverMenu.adButton = Tap(Make("watch ad", gameOver), gameOverMenu.WatchAddAndRevive);
		// The listeners run Hide first, then LeaveDungeon, which calls GameManager.FinishGame.
		gameOverMenu.mainMenuButton = Tap(Make("main menu", gameOver), gameOverMenu.Hide, areaManager.LeaveDungeon);

		impWatchAd.watchAdWindow = Window("imp", null);
		// The offer text is kept in no field; it only shows inside the imp window.
		Label("imp offer", impWatchAd.watchAdWindow.window.transform, "The imp offers a reward for watching an ad.");
		Tap(Make("close", impWatchAd.watchAdWindow.window.transform), impWatchAd.Hide);

		dungeonMessage.window = Window("message", null);
		Transform message = dungeonMessage.window.window.transform;
		dungeonMessage.messageMoveScript = message.gameObject.AddComponent<MenuMoveTo>();
		dungeonMessage.messageText = Label("message", message);
		// Unlike the chest window's reward image, this one starts with a gold sprite.
		dungeonMessage.rewardImage = Picture("reward", message, "gold");
		dungeonMessage.rewardText = Label("reward amount", message);
		dungeonMessage.rewardEffect = Add<ParticleController>("reward particles", message);
		dungeonMessage.rewardEffect.ps = dungeonMessage.rewardEffect.gameObject.AddComponent<ParticleSystem>();
		// ObjectLinks keeps a second reference to the same DungeonMessage component.
		objectLinks.dungeonMessage = dungeonMessage;
	}
}
