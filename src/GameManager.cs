/*
 * Starts the game and switches between the main menu and a dungeon run. On start it loads saved
 * data unless a loading screen was used, then Init fades in, initializes the managers in a fixed
 * order and shows the main menu for the selected character. StartGame and FinishGame fade the game
 * view and finish their work in a callback once the fade completes. The component is disabled
 * during a run, so the Escape-to-quit check in Update works only in menus.
 */
using UnityEngine;


public class GameManager : MonoBehaviour
{
	public static GameManager instance;


	public delegate void ScreenFadeFinished();
	public delegate void EventMessageClosed();

	public Fader allScreenFader;
	public Fader gameFader;
	public TitleScreen titleScreen;

    public GameObject immortals;
	


	// init ------------------------------------------------------------------------------

	void Awake()
	{
		Application.targetFrameRate = 60;
		instance = this;
		if (!Globals.usedLoadingScreen)
		{
            enabled = true;
		}
	}
	
	void Start()
	{
        // Globals.usedLoadingScreen decides whether this scene loads the save and creates the
        // immortals prefab; Init runs in either case.
        if (!Globals.usedLoadingScreen)
		{
            LoadSave.LoadAll();
            Instantiate(immortals);
        }
		Init();
	}
	
	public void Init()
	{
		allScreenFader.Go(false, 1f, 1f, null);

		// EquipmentManager.Init fills the equipment and artefact tables in Globals.playerStats
		// before the other managers initialize.
		EquipmentManager.instance.Init();
		TreasureManager.instance.Init();

		Player.instance.Init();
		ShopManager.instance.Init();
		SoundManager.instance.Init();
        LocalQuestManager.instance.Init();
		
		SelectDungeon.instance.Init();

		MainMenu.instance.Init();
		MainMenu.instance.Show();
		// The menu area is chosen by the selected character at selectedChar-1.
		Globals.actualMenuArea = MainMenu.instance.menuAreas[Globals.playerStats.selectedChar-1];
	}

	public void CheckEventsAndStartGame(Location _location)
	{
	}
	
	public void StartGame(int _dungeonNumber)
	{
		// Disabling the component stops Update, so Escape no longer quits while in a dungeon.
		enabled = false;
		
		LoadSave.SaveSelectedCharacter(true);

		Globals.actualMenuArea = MainMenu.instance.menuAreas[Globals.playerStats.selectedChar - 1];

		Globals.actualDungeon = _dungeonNumber;
		MainMenu.instance.Hide();
		// The rest happens in ContinueStartingGame once this fade finishes.
		gameFader.Go(true, 1f, 0.5f, ContinueStartingGame);
	}

	public void ContinueStartingGame()
	{
		InGameMenu.instance.ToggleInGameMenu(true);
		AreaManager.instance.EnterDungeon();
		FightManager.instance.Reset();
	}

	
	public void FinishGame()
	{
		gameFader.Go(true, 1f, 0.5f, ContinueFinishingGame);
	}
	
	public void ContinueFinishingGame()
	{
		InGameMenu.instance.ToggleInGameMenu(false);
		AreaManager.instance.Deactivate();
		gameFader.Go(false, 1f, 0.5f, null);
		
		// Re-enables Update so that Escape quits from the menu again.
		enabled = true;

		MainMenu.instance.Show();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	public void DisableInput()
	{
		allScreenFader.BlockInput();
	}
	
	public void EnableInput()
	{
		allScreenFader.UnblockInput();
	}
	
	public void OpenFacebook()
	{
		Application.OpenURL("https://www.facebook.com/examplestudio.games");
	}
	
	public void OpenTwitter()
	{
		Application.OpenURL("https://twitter.com/ExampleStudioGames");
	}

	public void OpenGooglePlay()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
	}


}
