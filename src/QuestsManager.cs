/*
 * Reports whether any quest's progress has reached its goal in LocalQuestManager.
 */
using UnityEngine;

public class QuestsManager : MonoBehaviour
{
	public static QuestsManager instance;

	void Awake()
	{
		instance = this;
	}

	public bool ExistsClaimableQuest()
	{
		LocalQuestManager quests = LocalQuestManager.instance;
		// questProgress must exist (LocalQuestManager.Init) and be as long as questGoals.
		for (int i = 0; i < quests.questGoals.Length; i++)
		{
			if (quests.questProgress[i] >= quests.questGoals[i])
			{
				return true;
			}
		}
		return false;
	}
}
