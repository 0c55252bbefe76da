using UnityEngine;

public class Artefact : MonoBehaviour
{
	/// <summary>
	/// 1-based; 0 in an equip slot means the slot is empty.
	/// </summary>
	public int index;
	public ArtefactPower artefactPower;
	public bool triggeredByPlayer;
	public bool countDown;
	/// <summary>
	/// Percent chance to fire on its event.
	/// </summary>
	public float probability;
	public int strength;
	public bool unlocked;

	public void Refresh()
	{
		unlocked = Globals.playerStats.artefacts[index - 1] > 0;
	}
}
