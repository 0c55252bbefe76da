/*
 * On Refresh, writes the player's gold and first gem count into two texts with thousands
 * separators, using the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfo : MonoBehaviour {
    public static CharacterInfo instance;
    public Text goldText;
    public Text gemsText;

    void Awake(){
        instance = this;
    }

    public void Refresh(){
        goldText.text = Helpers.NumberToString(Globals.playerStats.gold);
        gemsText.text = Helpers.NumberToString(Globals.playerStats.gems[0]);
    }
}
