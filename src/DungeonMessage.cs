/*
 * Shows dungeon messages one at a time, each with an optional gold reward. Show adds the text,
 * amount, gold flag and sprite to four parallel queues, and starts GoShow only when no message is
 * on screen. GoShow takes one item from each queue, so the four must stay in step.
 * HideMessageCoroutine pays and displays gold after 0.05 s and hides the window 2 s later. It then
 * shows the next queued message after 0.75 s, or marks the component ready again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class DungeonMessage : MonoBehaviour {
    public MenuWindow window;
    public Image rewardImage;
    /// <summary>
    /// The capacity of 15 is only the starting size; these queues grow as needed.
    /// </summary>
    Queue textsQueue = new Queue(15);
    Queue rewardAmountsQueue = new Queue(15);
    Queue rewardGoldQueue = new Queue(15);
    Queue rewardSprites = new Queue(15);
    public Text messageText;
    public Text rewardText;
    bool rewardGold;
    int rewardAmount;
    public ParticleController rewardEffect;
    public MenuMoveTo messageMoveScript;
    Vector2 origMessageOnPos;
    /// <summary>
    /// Keeps the unshifted position, so the 40-unit offset for non-gold messages is applied from it
    /// each time instead of stacking.
    /// </summary>
    void Awake(){
        origMessageOnPos = messageMoveScript.onScreenPos;
    }
    bool ready = true;
    public void Show(string _text, int _rewardAmount, Sprite _rewardSprite, bool _rewardGold){
        textsQueue.Enqueue(_text);
        rewardAmountsQueue.Enqueue(_rewardAmount);
        rewardGoldQueue.Enqueue(_rewardGold);
        rewardSprites.Enqueue(_rewardSprite);
        if(ready){
            GoShow();
        }   
    }

    void GoShow(){
        ready = false;
        rewardAmount = (int)rewardAmountsQueue.Dequeue();
        rewardGold = (bool)rewardGoldQueue.Dequeue();
        rewardText.text = Helpers.NumberToString(rewardAmount);
        messageText.text = (string)textsQueue.Dequeue();
        rewardImage.sprite = (Sprite)rewardSprites.Dequeue();
        rewardImage.enabled = false;
        rewardText.enabled = false;
        Vector2 onScreenPos = origMessageOnPos;
        if(!rewardGold){
            onScreenPos.y += 40f;
        
        }
        messageMoveScript.onScreenPos = onScreenPos;
        window.Show(0f);
        StartCoroutine(HideMessageCoroutine());
    }

    public void Hide(){
        window.Hide(0f);
    }

	IEnumerator HideMessageCoroutine(){
        yield return new WaitForSeconds(0.05f);

        if(rewardGold){
            RewardsManager.instance.RewardGold(rewardAmount);
            rewardImage.enabled = true;
            rewardText.enabled = true;
            SoundManager.instance.PlaySoundPickGold();
            rewardEffect.PlayPS(rewardImage.transform.position);
        }

        yield return new WaitForSeconds(2f);

        rewardImage.enabled = false;
        rewardText.enabled = false;
        window.Hide(0f);

        if(textsQueue.Count > 0){
            yield return new WaitForSeconds(0.75f);
            GoShow();
        }
        else{
            ready = true;
        }
    }

    /// <summary>
    /// Queues a non-gold sample message; the -1 amount is never paid.
    /// </summary>
    public void TESTmessage(){
        Show("You found and defeated all monsters!", -1, null, false);
    }
}
