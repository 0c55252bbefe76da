/*
 * Handles treasure: loading saved gem and material counts, a pool of floating treasure icons, and
 * the chest-opening screen. PickChest opens a chest for a dungeon Location, or for the daily
 * reward when the location is null. ChestOpened chooses the first reward step, and each later
 * TapOpenedChest grants one reward (gem, material or gold) until a final tap closes the screen.
 * The dailyReward flag set in PickChest steers these steps. HideChest then either leaves the
 * dungeon or returns control to DailyReward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TreasureManager : MonoBehaviour {
    public static TreasureManager instance;
    public Treasure[] gems;
    public Treasure[] materials;
    public Treasure goldTreasure;
    public Treasure goldSingle;
    public MenuWindow dungeonExitMenu;
    public Transform treasurePrefabsRoot;
    public GameObject treasurePrefab;
    /// <summary>
    /// Save keys passed to LoadSave for the gem and material arrays.
    /// </summary>
    public readonly string keyGems = "Gems";
    public readonly string keyMaterials = "Materials";
    public Sprite openedChestSprite;
    public ParticleController openedChestPS;
    /// <summary>
    /// Filled with 15 icons in Init; GetTreasurePrefab hands entries out and ResetTreasurePrefabs
    /// returns them all.
    /// </summary>
    private List<RectTransformFloat> treasurePrefabsList = new List<RectTransformFloat>();

    [Header("Chest")]
    public MenuWindow chestPickingWindow;
    public RectTransform chestRT;
    public Image chestPickingImage;
    public Button chestPickingButton;
    public Button allScreenButton;
    public FadeScaleMove chestPickingEffect;
    public Animation chestTapAnim;
    public FadeScaleMove chestContent;
    public ParticleController chestRewardPS;
    public FadeScale equipmentRewardEffect;
    public Text equipmentRewardText;
    public Image rewardImage;
    public FadeMove treasureAmount;
    public Text treasureAmountText;
    public Treasure dailyRewardTreasure;

    private bool _dailyReward;
    public bool dailyReward
    {
        get { return _dailyReward; }
        set { _dailyReward = value; }
    }

    void Awake(){
        instance = this;
    }

    public void Init () {
        rewardImage.enabled = false;
        // ExistTreasureIndex reads arrayForLoading, so it must point at the array being loaded
        // before each LoadIndexedArray call.
        arrayForLoading = gems;
        LoadSave.LoadIndexedArray(FindHighestIndex(gems), ExistTreasureIndex, out Globals.playerStats.gems, keyGems);
        Globals.playerStats.gems[0] += 666666;
        arrayForLoading = materials;
        LoadSave.LoadIndexedArray(FindHighestIndex(materials), ExistTreasureIndex, out Globals.playerStats.materials, keyMaterials);

        for (int i = 0; i < 15; i++)
        {
            RectTransformFloat rtf = Instantiate<GameObject>(treasurePrefab, treasurePrefabsRoot).GetComponent<RectTransformFloat>();
            treasurePrefabsList.Add(rtf);
        }

        ResetTreasurePrefabs();
    }

    public void ResetTreasurePrefabs(){
        for(int i = 0; i < treasurePrefabsList.Count; i++){
            treasurePrefabsList[i].assigned = false;
            treasurePrefabsList[i].Resett();
            treasurePrefabsList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first inactive, unassigned pooled icon, or null when none is free; callers must
    /// handle null.
    /// </summary>
    public RectTransformFloat GetTreasurePrefab(){
        RectTransformFloat freePrefab = null;
        
        foreach(RectTransformFloat rtf in treasurePrefabsList){
            if(!rtf.gameObject.activeSelf &&  !rtf.assigned){
                freePrefab = rtf;
                break;
            }
        }

        return freePrefab;
    }

    /// <summary>
    /// Starts from 0, so an empty array, or one with no positive index, gives 0. Indexes 3, 7 and 5
    /// give 7.
    /// </summary>
    public int FindHighestIndex(Treasure[] _array){
        int _index = 0;
        for(int i=0; i<_array.Length; i++){
            if(_array[i].index > _index){
                _index = _array[i].index;
            }
        }
        return _index;
    }

    Treasure[] arrayForLoading;
    public bool ExistTreasureIndex(int _index){
        bool exist = false;
        for (int i = 0; i < arrayForLoading.Length; i++)
        {
            if(arrayForLoading[i].index == _index){
                exist = true;
                break;
            }
        }
        return exist;
    }

    public void PickChest(Location _location, Treasure _treasure, Vector3 _startingPosition){
        treasureAmountText.text = string.Empty;
        
        chestPickingButton.interactable = false;
        allScreenButton.interactable = false;

        chestPickingImage.sprite = _treasure.treasureSprite;

        // A null location marks the daily reward chest, which starts at the given position instead
        // of at the location.
        if(_location != null){
            dailyReward = false;
            chestRT.position = _location.transform.position;
        }
        else{
            chestRT.position = _startingPosition;
            dailyReward = true;
        }

        chestPickingWindow.Show(0f);
        SoundManager.instance.PlaySoundPickChest();
        // Both buttons stay off until the opening effect calls ChestOpened.
        chestPickingEffect.Go(true, Vector2.zero, ChestOpened);
    }

    public void PickDailyRewardChest(){
        PickChest(null, dailyRewardTreasure, dailyRewardTreasure.transform.position);
    }

    public delegate void ChestFinishedOpening();
    public void ChestOpened(){
        chestPickingButton.interactable = true;
        allScreenButton.interactable = true;

        // Random.value > 0.25 holds about 75% of the time, so most daily chests skip the gem step
        // and start at the material step.
        if(dailyReward && Random.value > 0.25f){
            chestTapped = 1;
        }
        else{
            chestTapped = 0;
        }
    }

    int chestTapped;
    /// <summary>
    /// chestTapped is a step counter: 0 is gem, 1 is material, 2 is gold, and 3 or more closes. A
    /// dungeon chest goes 0, 1, 2, 3. A daily chest starting at 0 may jump straight to 2, because
    /// case 0 adds one before the final increment.
    /// </summary>
    public void TapOpenedChest(){

        if(!rewardImage.enabled){
            rewardImage.enabled = true;
        }

        switch(chestTapped){
            case 0:
                chestPickingImage.sprite = openedChestSprite;
                if(equipmentRewardEffect.gameObject.activeSelf){
                    equipmentRewardEffect.Go(false, null);
                }
                ClaimRewardGem();
                SoundManager.instance.PlaySoundPickTreasure();
                // Together with the increment after the switch, this skips the material step for
                // daily chests about 75% of the time.
                if(dailyReward && Random.value > 0.25f){
                    chestTapped++;
                }
            
                chestContent.Go(true, new Vector2(0f, 150f), ClaimRewardEffect);
                ShowChestTapEffect();
                break;

            case 1:
                chestPickingImage.sprite = openedChestSprite;
                if(equipmentRewardEffect.gameObject.activeSelf){
                    equipmentRewardEffect.Go(false, null);
                }
                ShowChestTapEffect();
                SoundManager.instance.PlaySoundPickTreasure();
                ClaimRewardMaterial();
                chestContent.Go(true, new Vector2(0f, 150f), ClaimRewardEffect);
                break;

            case 2:
                ShowChestTapEffect();
                SoundManager.instance.PlaySoundPickGold();
                ClaimRewardGold();
                chestContent.Go(true, new Vector2(0f, 150f), ClaimRewardEffect);
                break;

            default:
                // The final tap saves, locks the buttons and runs the closing effect, which calls
                // HideChest.
                AreaManager.instance.SaveFinishInfo();
                chestPickingButton.interactable = false;
                allScreenButton.interactable = false;
                chestContent.gameObject.SetActive(false);
                chestPickingEffect.Go(false, Vector2.zero, HideChest);
                break;
        }

        // Advances to the next step; reward cases turn the buttons back on through the
        // ClaimRewardEffect callback.
        chestTapped++;
    }

    public void ClaimRewardGold(){
        rewardImage.sprite = goldTreasure.treasureSprite;

        // Random.Range with ints excludes the top value. A base of 100 gives 200 or 300 for a
        // daily chest, and 400, 500 or 600 otherwise.
        int _amount = 1;
        if(dailyReward){
            _amount = Calculations.GoldFromChest(goldTreasure) * Random.Range(2, 4);        
        }
        else{
            _amount = Calculations.GoldFromChest(goldTreasure) * Random.Range(4, 7);
        }
        
        treasureAmountText.text = Helpers.NumberToString(_amount);
        treasureAmount.Go(true);

        RewardsManager.instance.RewardGold(_amount);
    }

    public void ClaimRewardMaterial(){
        Treasure _treasure = null;
        int _amount = 0;

        // The material is drawn by weight from the current menu area's list, and quests are
        // evaluated before the reward is granted.
        _treasure = Globals.actualMenuArea.area.FindTreasureByWeight(Globals.actualMenuArea.area.materialsInArea);       

        _amount = Calculations.MaterialFromChest(_treasure);

        rewardImage.sprite = _treasure.treasureSprite;
        treasureAmountText.text = Helpers.NumberToString(_amount);
        treasureAmount.Go(true);

        LocalQuestManager.instance.EvaluateQuests(-1, _treasure, _amount);
        RewardsManager.instance.RewardMaterials(_treasure, _amount);
    }

    public void ClaimRewardGem(){
        Treasure _treasure = null;
        int _amount = 1;

        // selectedChar is one-based here: character 1 uses menuAreas[0].
        Area _area = MainMenu.instance.menuAreas[Globals.playerStats.selectedChar - 1].area;
        _treasure = _area.FindTreasureByWeight(_area.gemsInArea);

        _amount = Calculations.GemsFromChest(_treasure);

        rewardImage.sprite = _treasure.treasureSprite;
        treasureAmountText.text = Helpers.NumberToString(_amount);
        treasureAmount.Go(true);

        LocalQuestManager.instance.EvaluateQuests(-1, _treasure, _amount);
        RewardsManager.instance.RewardGems(_treasure, _amount);
    }

   
    /// <summary>
    /// Only sets the icon and grants the item; the amount text and its animation are left as they
    /// are.
    /// </summary>
    public void ClaimRewardEquipment(Equipment _equipment){
        rewardImage.sprite = _equipment.equipmentSprite;

        RewardsManager.instance.RewardEquipment(_equipment);
    }

    public void ClaimRewardEffect(){
        chestRewardPS.PlayPS(chestContent.transform.position);
        StartCoroutine(ClaimRewardCoroutine());
    }

    /// <summary>
    /// Buttons come back 0.3 s after the reward particles start, so the next tap waits for the
    /// effect.
    /// </summary>
    IEnumerator ClaimRewardCoroutine(){
        yield return new WaitForSeconds(0.3f);
        
        chestPickingButton.interactable = true;
        allScreenButton.interactable = true;
        
    }

    /// <summary>
    /// Stops any running reward particles, replays the tap animation from its start, and turns both
    /// buttons off.
    /// </summary>
    void ShowChestTapEffect(){
        if(chestRewardPS.ps.isPlaying){
            chestRewardPS.StopPS();
        }

        chestTapAnim.Rewind();
        chestTapAnim.Play();
        chestPickingButton.interactable = false;
        allScreenButton.interactable = false;
    }

    /// <summary>
    /// Dungeon chests end by leaving the dungeon; the daily chest goes back to
    /// DailyReward.FinishHidingChest, which evaluates its countdown again.
    /// </summary>
    void HideChest(){
        chestPickingWindow.Hide(0.1f);
        if(!dailyReward){
            AreaManager.instance.LeaveDungeon();
        }   
        else{
            DailyReward.instance.FinishHidingChest();
        }
    }

    /// <summary>
    /// Returns the first entry with the given index, or null if none matches.
    /// </summary>
    public Treasure FindTreasureByIndex(Treasure[] _array, int _index){
        int i = 0;
        Treasure treasure = null;
        while(treasure == null && i < _array.Length){
            if(_index == _array[i].index){
                treasure = _array[i];
            }
            i++;
        }
        return treasure;
    }
}
