/*
 * Runs the countdown for a timed reward chest, which unlocks four hours after the stored
 * lastTreasureGeneration time. Show slides the panel in and calls Evaluate, which locks the chest
 * and starts Update while time remains. Update recounts every frame, rewrites the counter and
 * unlocks the chest when time runs out. PickReward hands the chest to TreasureManager, whose
 * HideChest later calls FinishHidingChest to evaluate again.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour {
    public static DailyReward instance;
    
    public MenuMoveTo moveScript;
    public Image chestIcon;
    public Image counterImage;
    public RectTransformFloat floatScript;
    public Animation chestAnim;
    public Text counterText;
    public Button chestButton;

    TimeSpan actualTime;
    TimeSpan lastActualTime;

    int dailyRewardIntervalInSeconds;


    void Awake(){
        instance = this;
    }

    void Evaluate(){
        chestIcon.enabled = true;

        dailyRewardIntervalInSeconds = 4 * 3600;

        // This is the time remaining. For example, generated at 10:00 and now 12:30 gives 1:30:00
        // left, so the chest locks.
        lastActualTime = actualTime = (Globals.playerStats.lastTreasureGeneration.AddSeconds(dailyRewardIntervalInSeconds) - DateTime.Now);
 
        if (actualTime.TotalSeconds > 0)
        {
            LockUnlock(true);
        }

        // Update is enabled even when the chest is already unlocked; its first frame then calls
        // LockUnlock(false), which disables it again.
        enabled = true;
    }

    public void Show(){
        moveScript.Go(true);
        ResetAnim();
        Evaluate();
    }

    public void Hide(){
        moveScript.Go(false);
        floatScript.Resett();
        enabled = false;
        ResetAnim();
    }

	
	void Update () {
        actualTime = (Globals.playerStats.lastTreasureGeneration.AddSeconds(dailyRewardIntervalInSeconds) - DateTime.Now);
        if (actualTime.TotalSeconds <= 0) {
            LockUnlock(false);
        }

        if (lastActualTime.TotalSeconds != actualTime.TotalSeconds){
            Refresh();
            lastActualTime = actualTime;
        }
	}

    /// <summary>
    /// Locking also enables Update so the countdown runs; unlocking disables Update and makes the
    /// chest button clickable.
    /// </summary>
    void LockUnlock(bool _lock){
        
        enabled = _lock;
        floatScript.gameObject.SetActive(_lock);
        chestButton.interactable = !_lock;
        counterText.enabled = _lock;
        counterImage.enabled = _lock;

        if(_lock){
            ResetAnim();
            floatScript.PlayEffect(true);
        }else{
            chestAnim.Play();
            floatScript.Resett();
        }

    }

    void Refresh(){
        // Hours are not padded, so 1 h 5 m 9 s shows as 1:05:09.
        counterText.text = string.Format("{0:0}:{1:00}:{2:00}", actualTime.Hours, actualTime.Minutes, actualTime.Seconds);
    }

    public void PickReward(){
       
        LoadSave.SaveLastTreasureGeneration(true);
        ResetAnim();
        counterText.enabled = false;
        counterImage.enabled = false;
        chestIcon.enabled = false;

        TreasureManager.instance.PickDailyRewardChest();
    }

    public void FinishHidingChest(){
        Evaluate();
        CharacterInfo.instance.Refresh();
    }

    void ResetAnim(){
        chestAnim.Stop();
        chestAnim.Rewind();
        chestIcon.transform.localScale = Vector3.one;
    }
}
