using UnityEngine;
using System;

/// <summary>
/// Progress kept in PlayerPrefs; a save's bool says whether to write to disk now.
/// </summary>
public static class LoadSave
{
	public static void LoadAll()
	{
		Globals.playerStats = new PlayerStats();
		Globals.playerStats.selectedChar = PlayerPrefs.GetInt("SelectedChar", 1);
		Globals.playerStats.gold = PlayerPrefs.GetInt("Gold", 0);
		Globals.playerStats.experience = PlayerPrefs.GetInt("Experience", 0);
		Globals.playerStats.finishedDungeons = PlayerPrefs.GetInt("FinishedDungeons", 0);
		// A new player has never opened the daily chest, so it is ready.
		Globals.playerStats.lastTreasureGeneration = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("LastTreasureGeneration", "0")));
	}

	/// <summary>
	/// Entry i of the array is loaded from key+i where _exists(i); the others stay 0.
	/// </summary>
	public static void LoadIndexedArray(int _highestIndex, Func<int, bool> _exists, out int[] _array, string _key)
	{
		_array = new int[_highestIndex + 1];
		for (int i = 0; i <= _highestIndex; i++)
		{
			if (_exists(i))
			{
				_array[i] = PlayerPrefs.GetInt(_key + i, 0);
			}
		}
	}

	public static byte[] LoadBytesArray(int _length, string _key)
	{
		byte[] array = new byte[_length];
		for (int i = 0; i < _length; i++)
		{
			array[i] = (byte)PlayerPrefs.GetInt(_key + i, 0);
		}
		return array;
	}

	public static void SaveSelectedCharacter(bool _save)
	{
		PlayerPrefs.SetInt("SelectedChar", Globals.playerStats.selectedChar);
		Save(_save);
	}

	/// <summary>
	/// Stamps now as the time the daily chest was last opened.
	/// </summary>
	public static void SaveLastTreasureGeneration(bool _save)
	{
		Globals.playerStats.lastTreasureGeneration = DateTime.Now;
		PlayerPrefs.SetString("LastTreasureGeneration", Globals.playerStats.lastTreasureGeneration.ToBinary().ToString());
		Save(_save);
	}

	public static void SaveGold(bool _save)
	{
		PlayerPrefs.SetInt("Gold", Globals.playerStats.gold);
		Save(_save);
	}

	public static void SaveExperience(bool _save)
	{
		PlayerPrefs.SetInt("Experience", Globals.playerStats.experience);
		Save(_save);
	}

	public static void SaveFinishedDungeons(bool _save)
	{
		PlayerPrefs.SetInt("FinishedDungeons", Globals.playerStats.finishedDungeons);
		Save(_save);
	}

	/// <summary>
	/// Saves entry _index of an array loaded by LoadIndexedArray under the same key.
	/// </summary>
	public static void SaveArrayEntry(int[] _array, int _index, string _key, bool _save)
	{
		PlayerPrefs.SetInt(_key + _index, _array[_index]);
		Save(_save);
	}

	static void Save(bool _save)
	{
		if (_save)
		{
			PlayerPrefs.Save();
		}
	}
}
