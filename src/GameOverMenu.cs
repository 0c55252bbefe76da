/*
 * Builds the game-over panel with three exits: revive for gems, revive after a rewarded ad, or
 * return to the main menu. Show blocks input, sets whether each revive option is available,
 * resizes the panel, and re-enables input 0.3 s later. The gem price is set by InitForGame and
 * rises by 5 after each gem revive. The ad revive is offered only while Player.reviveCount is
 * zero. Both revive paths call Player.InitForGame(true) and hide the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class GameOverMenu : MonoBehaviour {
    public static GameOverMenu instance;
    public Text adText;
    public Text gemsText;
    public Button adButton;
    public Button mainMenuButton;
    public Button gemsReviveButton;
    public RectTransform contentRT;
    public MenuWindow menuWindow;

    Vector2 contentSize;
    Vector2 contentDefaultSize;

    /// <summary>
    /// Starts at 5 each game; after two gem revives it is 15.
    /// </summary>
    int _gemsNeededToRevive;
    public int gemsNeededToRevive
    {
        get { return _gemsNeededToRevive; }
        set { _gemsNeededToRevive = value; }
    }

    void Awake(){
        instance = this;
        contentSize = contentDefaultSize = contentRT.sizeDelta;
    }

    public void InitForGame(){
        gemsNeededToRevive = 5;
    }

    public void Show(float _delay){
        GameManager.instance.DisableInput();
        
        string _color = "#0F0";
        if(Globals.playerStats.gems[0] >= gemsNeededToRevive){
            gemsReviveButton.interactable = true;
            
        }
        else{
            gemsReviveButton.interactable = false;
            _color = "#F00";
        }

        // This is rich text. For example, needing 5 gems with 3 owned reads 5
        // (<color=#F00>3</color>), with the owned count shown in red.
        gemsText.text = string.Format("{0} (<color={1}>{2}</color>)",
        Helpers.NumberToString(gemsNeededToRevive), 
        _color, 
        Helpers.NumberToString(Globals.playerStats.gems[0]));
        
        if(!Advertisement.IsReady("rewardedVideo")){
            adText.text = string.Empty;
            adButton.interactable = false;
            // Without a ready ad, the button is hidden and the panel shrinks to 300 high;
            // otherwise the height saved in Awake is restored.
            contentSize.y = 300f;
            adButton.gameObject.SetActive(false);
        }
        else{
            contentSize.y = contentDefaultSize.y;
            adButton.gameObject.SetActive(true);
            if(Player.instance.reviveCount == 0){
                adText.text = "You can watch ad to revive with 50% of initial HP.";
                adButton.interactable = true;
            }
            else{
                adText.text = "Sorry, no more revives available.";
                adButton.interactable = false;
            }
        }

        contentRT.sizeDelta = contentSize;

        mainMenuButton.interactable = true;
        menuWindow.Show(_delay);
        StartCoroutine(EnableInput());
    }

    IEnumerator EnableInput(){
        yield return new WaitForSeconds(0.3f);
        GameManager.instance.EnableInput();
    }

    public void Hide(){
        adButton.interactable = false;
        mainMenuButton.interactable = false;
        menuWindow.Hide(0f);
    }

    public void WatchAddAndRevive(){
        if(Advertisement.IsReady("rewardedVideo"))
        {
            // Input stays disabled until the ad's result callback, RevivePlayer, runs.
            var options = new ShowOptions { resultCallback = RevivePlayer };
            Advertisement.Show("rewardedVideo", options);
            GameManager.instance.DisableInput();
        }
    }

    public void RevivePlayer(ShowResult result){
        GameManager.instance.EnableInput();
        switch (result)
        {
            case ShowResult.Finished:
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;
        }

        // This runs for every ad result; counting the revive makes the next Show disable the ad
        // button.
        Player.instance.reviveCount++;
        Player.instance.InitForGame(true);
        
        Hide();
    }

    public void RevivePlayerForGems(){
        RewardsManager.instance.RewardGems(ObjectLinks.instance.gemTreasure, -gemsNeededToRevive);
        // The next gem revive costs 5 more.
        gemsNeededToRevive += 5;
        Player.instance.InitForGame(true);
        Hide();
    }
}
