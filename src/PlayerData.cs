/*
 * Stores every persistent integer and string in PlayerPrefs, keyed by the enum member's name, and
 * calls registered listeners whenever an integer is written. Reading a missing key falls back to a
 * built-in default, or 0, and writes it back, so the first read also notifies listeners. Coins,
 * stage progress, skill levels and equipped slots all pass through PlayerDataSetValue, which lets
 * upgrades and wins update bound UI at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
	public static PlayerData Instance;

	/// <summary>
	/// Keys absent here read as 0 in GetPlayerData, but GetDefaultSkillValue throws for them, as
	/// the dictionary indexer does for missing keys.
	/// </summary>
	private Dictionary<Eu_PlayerData, int> default_vlue;

	private Dictionary<Eu_PlayerData, List<Action>> notify_list = new Dictionary<Eu_PlayerData, List<Action>>();

	public PlayerData()
	{
		Instance = this;
		default_vlue = new Dictionary<Eu_PlayerData, int>();
		default_vlue[Eu_PlayerData.ArrowLevel] = 1;
		default_vlue[Eu_PlayerData.FastShootLevel] = 1;
		default_vlue[Eu_PlayerData.RockSpineLevel] = 1;
		default_vlue[Eu_PlayerData.LaserLevel] = 3;
		default_vlue[Eu_PlayerData.ForceSweepLevel] = 5;
		default_vlue[Eu_PlayerData.TracerLevel] = 7;
		default_vlue[Eu_PlayerData.SlowDownLevel] = 9;
		default_vlue[Eu_PlayerData.FireLevel] = 11;
		default_vlue[Eu_PlayerData.ArcaneWallLevel] = 13;
		default_vlue[Eu_PlayerData.ShuRiKenLevel] = 15;
		default_vlue[Eu_PlayerData.BladeStomeLevel] = 17;
		default_vlue[Eu_PlayerData.MusicVolume] = 35;
		default_vlue[Eu_PlayerData.SoundEffVolume] = 100;
		default_vlue[Eu_PlayerData.Language] = 0;
		default_vlue[Eu_PlayerData.NOAD] = 0;
		default_vlue[Eu_PlayerData.Difficulty] = 0;
	}

	public int GetDefaultSkillValue(Eu_PlayerData data)
	{
		return default_vlue[data];
	}

	public void StateWin()
	{
		// CurrentGameState is the stage being played and TrueGameState keeps the highest reached;
		// a win on stage 2 after reaching 5 makes the current stage 3 and leaves the highest at 5.
		PlayerDataAddValue(Eu_PlayerData.CurrentGameState, 1);
		int playerData = GetPlayerData(Eu_PlayerData.CurrentGameState);
		int playerData2 = GetPlayerData(Eu_PlayerData.TrueGameState);
		if (playerData > playerData2)
		{
			PlayerDataSetValue(Eu_PlayerData.TrueGameState, playerData);
		}
	}

	public void PlayerDataAddValue(Eu_PlayerData data, int chang_num)
	{
		int playerData = GetPlayerData(data);
		playerData += chang_num;
		PlayerDataSetValue(data, playerData);
	}

	public void PlayerDataSetValue(Eu_PlayerData data, int num)
	{
		if (data == Eu_PlayerData.Difficulty)
		{
			Debug.Log("难度" + num);
		}
		PlayerPrefs.SetInt(data.ToString(), num);
		if (!notify_list.TryGetValue(data, out var value))
		{
			return;
		}
		foreach (Action item in value)
		{
			item();
		}
	}

	public void PlayerDataSetValueString(Eu_PlayerDataString data, string value)
	{
		PlayerPrefs.SetString(data.ToString(), value);
	}

	public string GetPlayerDataString(Eu_PlayerDataString data)
	{
		string result = PlayerPrefs.GetString(data.ToString());
		return result;
	}

	public int GetPlayerData(Eu_PlayerData data)
	{
		// -1 marks a missing key, so a stored -1 is treated as missing too.
		int num = PlayerPrefs.GetInt(data.ToString(), -1);
		if (num == -1)
		{
			num = 0;
			default_vlue.TryGetValue(data, out num);
			PlayerDataSetValue(data, num);
		}
		return num;
	}

	public void NotifyWhenDataChange(Eu_PlayerData data, Action act)
	{
		// Adding the same delegate twice only logs, so each listener runs once per write.
		if (notify_list.TryGetValue(data, out var value))
		{
			if (!value.Contains(act))
			{
				value.Add(act);
			}
			else
			{
				Debug.Log("重复绑定相同的函数");
			}
		}
		else
		{
			value = new List<Action>();
			value.Add(act);
			notify_list.Add(data, value);
		}
	}

	public void UnNotifyWhenDataChange(Eu_PlayerData data, Action act)
	{
		if (notify_list.TryGetValue(data, out var value) && value.Contains(act))
		{
			value.Remove(act);
		}
	}

	public void GetCoinWhenEnemyDie()
	{
		// No coins are earned in stage 0.
		if (GetPlayerData(Eu_PlayerData.CurrentGameState) != 0)
		{
			PlayerDataAddValue(Eu_PlayerData.PalyerCoin, ConfigManager.Instance.EnemyCoin);
		}
	}

	public int GetUpgradeNeedCoin(Eu_PlayerData data)
	{
		int playerData = GetPlayerData(data);
		// Cost grows by 300 per level above 1: level 1 costs 100 and level 3 costs 700.
		int result = ((playerData -= 1) * 300 + 100);
		return result;
	}

	public bool Upgrade(Eu_PlayerData data)
	{
		if (ConfigManager.Instance.GetSkillLevelIsMax(data))
		{
			return false;
		}
		int upgradeNeedCoin = GetUpgradeNeedCoin(data);
		int playerData = GetPlayerData(Eu_PlayerData.PalyerCoin);
		if (playerData >= upgradeNeedCoin)
		{
			// Level and coins are written separately, each firing its own listeners; with 500
			// coins at level 2 the cost is 400, leaving level 3 and 100 coins.
			PlayerDataAddValue(data, 1);
			PlayerDataAddValue(Eu_PlayerData.PalyerCoin, -upgradeNeedCoin);
			return true;
		}
		return false;
	}

	public bool IsCanUpgrade(Eu_PlayerData data)
	{
		if (ConfigManager.Instance.GetSkillLevelIsMax(data))
		{
			return false;
		}
		int upgradeNeedCoin = GetUpgradeNeedCoin(data);
		int playerData = GetPlayerData(Eu_PlayerData.PalyerCoin);
		if (playerData >= upgradeNeedCoin)
		{
			return true;
		}
		return false;
	}

	public List<Eu_SkillName> GetEquipSkills()
	{
		List<Eu_SkillName> list = new List<Eu_SkillName>();
		// Eu_PlayerData values 2 through 6 are read as equip slots, each holding an Eu_SkillName
		// value; 0 marks an empty slot and is skipped.
		for (int i = 2; i <= 6; i++)
		{
			int playerData = GetPlayerData((Eu_PlayerData)i);
			if (playerData != 0)
			{
				list.Add((Eu_SkillName)playerData);
			}
		}
		return list;
	}
}
