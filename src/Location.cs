using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// A place on the dungeon floor: hidden until shown, then empty, holding a monster or the chest.
/// </summary>
public class Location : MonoBehaviour
{
	public MonsterLocation monsterLocation;
	public Image image;
	public Button button;
	public bool hidden;
	public bool chest;

	public void SetEventTrigger(bool _on, float _delay)
	{
		StartCoroutine(SetEventTriggerCoroutine(_on, _delay));
	}

	IEnumerator SetEventTriggerCoroutine(bool _on, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		button.interactable = _on;
	}

	public void Show()
	{
		hidden = false;
		image.sprite = chest ? AreaManager.instance.chestSprite : AreaManager.instance.floorSprite;
		monsterLocation.gameObject.SetActive(monsterLocation.monster != null);
	}

	/// <summary>
	/// Shows a hidden location next to a shown one, fights or fires the armed artefact at a shown
	/// monster, or opens the chest; each of them but the chest is a turn.
	/// </summary>
	public void Tap()
	{
		ArtefactsManager artefactsManager = ArtefactsManager.instance;
		if (hidden)
		{
			if (!AreaManager.instance.NextToShown(this))
			{
				return;
			}
			Show();
			if (monsterLocation.monster != null)
			{
				artefactsManager.CheckArtefactsWhenLocationShown(this);
			}
		}
		else if (monsterLocation.monster != null)
		{
			if (artefactsManager.artefactReadyToFire != null)
			{
				artefactsManager.FireClickableArtefact(monsterLocation);
				artefactsManager.LocationClicked();
			}
			else
			{
				FightManager.instance.StartAttack(this);
			}
		}
		else if (chest)
		{
			chest = false;
			TreasureManager.instance.PickChest(this, AreaManager.instance.chestTreasure, transform.position);
			return;
		}
		else
		{
			return;
		}
		artefactsManager.ActionsPerTurn();
	}
}
