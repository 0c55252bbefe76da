/*
 * Controls the in-game HUD. ToggleInGameMenu slides the stats, info and background panels in or
 * out together, and refreshes the equipment and quest warning markers when showing them. Refresh
 * fills the dungeon progress bar, and ShowDungeonFloorInfo briefly shows a "Floor N" banner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class InGameMenu : MonoBehaviour {
    public static InGameMenu instance;
    public MenuMoveTo inGameStats;
    public MenuMoveTo gameInfoPanel;
    public MenuMoveTo bottomBgr;
    public MenuMoveTo topBgr;
    public FadeScaleMove dungeonFloorInfo;
    public Image dungeonInfo;

    public GameObject characterIcon;
    public Button backButton;
    public GameObject questsInGame;

    void Awake(){
        instance = this;
    }

	void Start () {
        // The floor banner starts hidden, placed 50 units above centre.
        dungeonFloorInfo.gameObject.SetActive(false);
        dungeonFloorInfo.transform.localPosition = new Vector3(0f, 50f, 0f);
        questsInGame.SetActive(false);
    }

    public void ShowDungeonFloorInfo(){
        StartCoroutine(ShowFloorInfoCoroutine());
    }

    public void Refresh(){
        // Floor 5 of 10 fills half.
        dungeonInfo.fillAmount = Globals.actualDungeonFloor/(float)AreaManager.instance.floorsCount;
    }

    /// <summary>
    /// Sets the text first, waits 0.3 s, shows the banner, then hides it one second later.
    /// </summary>
    IEnumerator ShowFloorInfoCoroutine(){
        dungeonFloorInfo.gameObject.GetComponent<Text>().text = "Floor " + Globals.actualDungeonFloor.ToString();
        yield return new WaitForSeconds(0.3f);
        dungeonFloorInfo.Go(true, Vector2.zero, null);
        yield return new WaitForSeconds(1f);
        dungeonFloorInfo.Go(false, Vector2.zero, null);
    }

    public void ToggleInGameMenu(bool _show){
        inGameStats.Go(_show);
        gameInfoPanel.Go(_show);
        questsInGame.SetActive(_show);
        bottomBgr.Go(_show);
        topBgr.Go(_show);
        if(_show){
            RefreshButtonsStatus();
        }
    }

    public void RefreshButtonsStatus(){
        bool upgradeAvailable = false;
        // equipmentLevels and EquipmentManager.equipment share indexes. Only owned items (level
        // above zero) are checked, and the first upgradable one is enough to show the warning.
        for (int i = 0; i < Globals.playerStats.equipmentLevels.Length; i++)
        {
            if(Globals.playerStats.equipmentLevels[i] > 0 && EquipmentManager.instance.equipment[i].CanBeUpgraded(true)){
                upgradeAvailable = true;
                break;
            }
        }
        
        ObjectLinks.instance.equipmentWarning.SetActive(upgradeAvailable);
        ObjectLinks.instance.questsWarning.SetActive(QuestsManager.instance.ExistsClaimableQuest());
    }
}
