/*
 * Holds scene references that other scripts reach through the static instance, which Awake sets.
 */
using UnityEngine;

public class ObjectLinks : MonoBehaviour
{
	public static ObjectLinks instance;

	public DungeonMessage dungeonMessage;
	public Treasure gemTreasure;
	public GameObject equipmentWarning;
	public GameObject questsWarning;

	void Awake()
	{
		instance = this;
	}
}
