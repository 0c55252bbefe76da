using UnityEngine;

/// <summary>
/// Quest i asks for questGoals[i] of questTreasures[i]; progress counts from the start of the game.
/// </summary>
public class LocalQuestManager : MonoBehaviour
{
	public static LocalQuestManager instance;

	public Treasure[] questTreasures;
	public int[] questGoals;
	public int[] questProgress;

	void Awake()
	{
		instance = this;
	}

	public void Init()
	{
		questProgress = new int[questGoals.Length];
	}

	/// <summary>
	/// _monsterIndex -1 means the amount of _treasure was collected, not a monster killed.
	/// </summary>
	public void EvaluateQuests(int _monsterIndex, Treasure _treasure, int _amount)
	{
		for (int i = 0; i < questGoals.Length; i++)
		{
			if ((_monsterIndex == -1) && (questTreasures[i] == _treasure))
			{
				questProgress[i] += _amount;
			}
		}
	}
}
