/// <summary>
/// A kind of monster; AreaManager scales its HP and strength by the dungeon.
/// </summary>
[System.Serializable]
public class Monster
{
	public string name;
	public int HP;
	public int strength;
}
