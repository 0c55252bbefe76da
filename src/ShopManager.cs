using UnityEngine;

/// <summary>
/// The shop has nothing to set up in this part of the game.
/// </summary>
public class ShopManager : MonoBehaviour
{
	public static ShopManager instance;

	void Awake()
	{
		instance = this;
	}

	public void Init()
	{
	}
}
