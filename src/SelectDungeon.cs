using UnityEngine;
using System.Collections.Generic;

public class SelectDungeon : MonoBehaviour {
    public static SelectDungeon instance;
    public float itemHeight;
    public MenuWindow menuWindow;
    public GameObject itemPrefab;
    public Transform itemsRoot;
    public int dungeonsCount;
    List<DungeonsListItem> items = new List<DungeonsListItem>();

    void Awake(){
        instance = this;
    }

    /// <summary>
    /// Dungeons up to one past the highest finished are open, the rest locked; items made once are
    /// reused.
    /// </summary>
    public void Init(){
        for(int i = 0; i < dungeonsCount; i++){
            if(items.Count == i){
                items.Add(Instantiate<GameObject>(itemPrefab, itemsRoot).GetComponent<DungeonsListItem>());
                items[i].name = "Dungeon " + (i + 1);
            }
            if(i <= Globals.playerStats.finishedDungeons){
                items[i].Init(i);
            }
            else{
                items[i].InitAsLocked(i);
            }
        }
    }
}
