using UnityEngine;

public class InventoryManager : MonoBehaviour
{
	public static InventoryManager instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The selected character's artefact in slot 1 to 4, or null for an empty slot or a locked
	/// artefact.
	/// </summary>
	public Artefact ArtefactInSlot(int _slot)
	{
		byte[][] slots = {Globals.playerStats.equippedArtefact1, Globals.playerStats.equippedArtefact2, Globals.playerStats.equippedArtefact3, Globals.playerStats.equippedArtefact4};
		Artefact artefact = ArtefactsManager.instance.FindArtefactByIndex(slots[_slot - 1][Globals.playerStats.selectedChar - 1]);
		if ((artefact != null) && (artefact.unlocked == false))
		{
			artefact = null;
		}
		return artefact;
	}
}
