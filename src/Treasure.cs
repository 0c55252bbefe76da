using UnityEngine;

public class Treasure : MonoBehaviour {
    public int index;
    public Sprite treasureSprite;
    /// <summary>
    /// Relative chance to be picked by Area.FindTreasureByWeight.
    /// </summary>
    public int weight = 1;
}
