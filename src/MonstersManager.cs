using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MonstersManager : MonoBehaviour
{
	public static MonstersManager instance;

	public GameObject hitInfoPrefab;
	public Transform hitInfoRoot;
	List<Text> hitInfos = new List<Text>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Shows the amount, or the text when the amount is 0, over the location, or over the player
	/// with _overPlayer, for 1.5 s.
	/// </summary>
	public void ShowHitInfo(Location _location, int _amount, string _text, bool _overPlayer, Color _color)
	{
		Text hitInfo = hitInfos.Find(h => !h.gameObject.activeSelf);
		if (hitInfo == null)
		{
			hitInfo = Instantiate<GameObject>(hitInfoPrefab, hitInfoRoot).GetComponent<Text>();
			hitInfos.Add(hitInfo);
		}
		hitInfo.name = _overPlayer ? "hit player" : "hit " + _location.name;
		hitInfo.text = _amount != 0 ? _amount.ToString() : _text;
		hitInfo.color = _color;
		hitInfo.transform.position = _location.transform.position;
		hitInfo.gameObject.SetActive(true);
		StartCoroutine(HideHitInfoCoroutine(hitInfo));
	}

	IEnumerator HideHitInfoCoroutine(Text _hitInfo)
	{
		yield return new WaitForSeconds(1.5f);
		_hitInfo.gameObject.SetActive(false);
	}
}
