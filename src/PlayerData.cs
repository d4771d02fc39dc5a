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
	private Dictionary<Eu_PlayerData, int> default_value;

	private Dictionary<Eu_PlayerData, List<Action>> notify_list = new Dictionary<Eu_PlayerData, List<Action>>();

	public PlayerData()
	{
		Instance = this;
		default_value = new Dictionary<Eu_PlayerData, int>();
		default_value[Eu_PlayerData.ArrowLevel] = 1;
		default_value[Eu_PlayerData.FastShootLevel] = 1;
		default_value[Eu_PlayerData.RockSpineLevel] = 1;
		default_value[Eu_PlayerData.LaserLevel] = 3;
		default_value[Eu_PlayerData.ForceSweepLevel] = 5;
		default_value[Eu_PlayerData.TracerLevel] = 7;
		default_value[Eu_PlayerData.SlowDownLevel] = 9;
		default_value[Eu_PlayerData.FireLevel] = 11;
		default_value[Eu_PlayerData.ArcaneWallLevel] = 13;
		default_value[Eu_PlayerData.ShuRiKenLevel] = 15;
		default_value[Eu_PlayerData.BladeStomeLevel] = 17;
		default_value[Eu_PlayerData.MusicVolume] = 35;
		default_value[Eu_PlayerData.SoundEffVolume] = 100;
		default_value[Eu_PlayerData.Language] = 0;
		default_value[Eu_PlayerData.NOAD] = 0;
		default_value[Eu_PlayerData.Difficulty] = 0;
	}

	public int GetDefaultSkillValue(Eu_PlayerData data)
	{
		return default_value[data];
	}

	public void StateWin()
	{
		// CurrentGameState is the stage being played and TrueGameState keeps the highest reached;
		// a win on stage 2 after reaching 5 makes the current stage 3 and leaves the highest at 5.
		PlayerDataAddValue(Eu_PlayerData.CurrentGameState, 1);
		int current_state = GetPlayerData(Eu_PlayerData.CurrentGameState);
		int true_state = GetPlayerData(Eu_PlayerData.TrueGameState);
		if (current_state > true_state)
		{
			PlayerDataSetValue(Eu_PlayerData.TrueGameState, current_state);
		}
	}

	public void PlayerDataAddValue(Eu_PlayerData data, int change_num)
	{
		int value = GetPlayerData(data);
		value += change_num;
		PlayerDataSetValue(data, value);
	}

	public void PlayerDataSetValue(Eu_PlayerData data, int num)
	{
		if (data == Eu_PlayerData.Difficulty)
		{
			Debug.Log("难度" + num);
		}
		PlayerPrefs.SetInt(data.ToString(), num);
		if (!notify_list.TryGetValue(data, out var acts))
		{
			return;
		}
		foreach (Action act in acts)
		{
			act();
		}
	}

	public void PlayerDataSetValueString(Eu_PlayerDataString data, string value)
	{
		PlayerPrefs.SetString(data.ToString(), value);
	}

	public string GetPlayerDataString(Eu_PlayerDataString data)
	{
		return PlayerPrefs.GetString(data.ToString());
	}

	public int GetPlayerData(Eu_PlayerData data)
	{
		// -1 marks a missing key, so a stored -1 is treated as missing too.
		int value = PlayerPrefs.GetInt(data.ToString(), -1);
		if (value == -1)
		{
			default_value.TryGetValue(data, out value);
			PlayerDataSetValue(data, value);
		}
		return value;
	}

	public void NotifyWhenDataChange(Eu_PlayerData data, Action act)
	{
		// Adding the same delegate twice only logs, so each listener runs once per write.
		if (notify_list.TryGetValue(data, out var acts))
		{
			if (!acts.Contains(act))
			{
				acts.Add(act);
			}
			else
			{
				Debug.Log("重复绑定相同的函数");
			}
		}
		else
		{
			acts = new List<Action>();
			acts.Add(act);
			notify_list.Add(data, acts);
		}
	}

	public void UnNotifyWhenDataChange(Eu_PlayerData data, Action act)
	{
		if (notify_list.TryGetValue(data, out var acts) && acts.Contains(act))
		{
			acts.Remove(act);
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
		// Cost grows by 300 per level above 1: level 1 costs 100 and level 3 costs 700.
		return (GetPlayerData(data) - 1) * ConfigManager.SkillUpgradeCoinIncrease + ConfigManager.SkillUpgradeBase;
	}

	public bool Upgrade(Eu_PlayerData data)
	{
		if (ConfigManager.Instance.GetSkillLevelIsMax(data))
		{
			return false;
		}
		int upgrade_need_coin = GetUpgradeNeedCoin(data);
		int coin = GetPlayerData(Eu_PlayerData.PalyerCoin);
		if (coin >= upgrade_need_coin)
		{
			// Level and coins are written separately, each firing its own listeners; with 500
			// coins at level 2 the cost is 400, leaving level 3 and 100 coins.
			PlayerDataAddValue(data, 1);
			PlayerDataAddValue(Eu_PlayerData.PalyerCoin, -upgrade_need_coin);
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
		int upgrade_need_coin = GetUpgradeNeedCoin(data);
		int coin = GetPlayerData(Eu_PlayerData.PalyerCoin);
		if (coin >= upgrade_need_coin)
		{
			return true;
		}
		return false;
	}

	public List<Eu_SkillName> GetEquipSkills()
	{
		List<Eu_SkillName> list = new List<Eu_SkillName>();
		// Each equip slot holds an Eu_SkillName value; 0 marks an empty slot and is skipped.
		for (Eu_PlayerData slot = Eu_PlayerData.EquipSkill1; slot <= Eu_PlayerData.EquipSkill5; slot++)
		{
			int skill = GetPlayerData(slot);
			if (skill != 0)
			{
				list.Add((Eu_SkillName)skill);
			}
		}
		return list;
	}
}
