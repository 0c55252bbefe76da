using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the four artefact slots in the dungeon; a slot whose artefact the player triggers can be
/// tapped when its countdown is over.
/// </summary>
public class ArtefactSlot : MonoBehaviour {
    /// <summary>
    /// 1 to 4.
    /// </summary>
    public int index;
    public Text slotText;
    public Button button;
    public Animation firedAnim;
    public int countDownTurns = 5;
    public int turnsLeft;

    public void Refresh(){
        Artefact artefact = InventoryManager.instance.ArtefactInSlot(index);
        slotText.text = artefact == null ? string.Empty : artefact.name + (turnsLeft > 0 ? " (" + turnsLeft + ")" : string.Empty);
        button.interactable = (artefact != null) && artefact.triggeredByPlayer && (turnsLeft == 0);
    }

    public void ArtefactFiredEffect(){
        firedAnim.Rewind();
        firedAnim.Play();
    }

    public void CountDown(){
        if(turnsLeft > 0){
            turnsLeft--;
        }
        Refresh();
    }

    public void Tap(){
        turnsLeft = countDownTurns;
        ArtefactsManager.instance.PrepareClickableArtefact(this);
        Refresh();
    }
}
