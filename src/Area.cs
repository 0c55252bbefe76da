using UnityEngine;

public class Area : MonoBehaviour {
    public Treasure[] gemsInArea;
    public Treasure[] materialsInArea;

    /// <summary>
    /// Picks one treasure at random, each as likely as its weight.
    /// </summary>
    public Treasure FindTreasureByWeight(Treasure[] _treasures){
        int totalWeight = 0;
        foreach(Treasure treasure in _treasures){
            totalWeight += treasure.weight;
        }

        int pick = Random.Range(0, totalWeight);
        foreach(Treasure treasure in _treasures){
            pick -= treasure.weight;
            if(pick < 0){
                return treasure;
            }
        }
        return null;
    }
}
