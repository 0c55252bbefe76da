using UnityEngine;

/// <summary>
/// A character's area on the main menu.
/// </summary>
public class MenuArea : MonoBehaviour {
    public Area area;
}
