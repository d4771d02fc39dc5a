/*
 * Drives one game stage from start to end. Awake builds the shared data and view controllers,
 * Start equips default skills on a first run and opens the menu, and StartState resets the drop
 * list, reads tower, wall and enemy parameters and begins spawning. Once spawning finishes,
 * AllEnemySpawned makes the last enemy death call StateWin, while StateFail and StateQuit stop
 * spawning themselves. Every ending path clears skill aiming, tower state, the death callback and
 * all dropped items, so a later StartState begins clean.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLoader : MonoBehaviour
{
	/// <summary>
	/// Skill ids currently unlocked, read at Start and again after each win; DropItem picks from it
	/// and IsSkillUnlock searches it.
	/// </summary>
	private int[] unlock_skills;

	public static GameLoader Instance;

	public Transform Layer;

	public Canvas UICanvas;

	/// <summary>
	/// Created anew in StartState, so DropItem, RemoveDropItem and GetDropItemNumber need a stage
	/// to have started first.
	/// </summary>
	private List<SkillItem> dropItemList;

	public int TestState;
	private int count;

	private void Awake()
	{
		Instance = this;
		new PlayerData();
		new ConfigManager();
		// Needs a scene object named "Layer"; Find returns null otherwise and the transform access
		// throws.
		Layer = GameObject.Find("Layer").transform;
		new MenuVIewCtrl();
		new ADManager();
		new MainViewCtrl();
		new CfgViewCtrl();
		new StateFinalViewCtrl();
	}

	private void Start()
	{
		// A stored TrueGameState of 0 means no win has been recorded yet, so the fixed skills
		// FastShoot and RockSpine go into the two equip slots.
		if (PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState) == 0)
		{
			PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.EquipSkill1, (int)Eu_SkillName.FastShoot);
			PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.EquipSkill2, (int)Eu_SkillName.RockSpine);
		}
		unlock_skills = ConfigManager.Instance.GetUnlockSkills(false);
		ViewManager.Open(Eu_ViewName.MenuView);
	}

	public Vector3 WorldToUI(Vector3 world_pos)
	{
		// Maps the world point to screen pixels with the main camera, then back into the UI canvas
		// camera's world space, keeping the canvas anchor's z.
		Vector3 screen_pos = Camera.main.WorldToScreenPoint(world_pos);
		Vector3 ui_pos = UICanvas.worldCamera.ScreenToWorldPoint(screen_pos);
		return new Vector3(ui_pos.x, ui_pos.y, UICanvas.GetComponent<RectTransform>().anchoredPosition3D.z);
	}

	public void AllEnemySpawned()
	{
		// The win callback is hooked only here, so enemy deaths before spawning ends cannot reach
		// StateWin through it.
		EnemyManager.AllEnemyDie = StateWin;
	}

	public void DropItem(Vector3 pos)
	{
		// No drop once all enemies are dead, in stage 0, or when the drop-odds roll fails; Range
		// with an exclusive upper bound picks any unlocked skill with equal chance.
		if (!EnemyManager.IsAllEnemyDie && PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState) != 0 && ConfigManager.Instance.GetSkillDropOdds())
		{
			int skillId = unlock_skills[UnityEngine.Random.Range(0, unlock_skills.Length)];
			SkillItem item = GameObjectPool.Instance.GetObject("SkillItem").GetComponent<SkillItem>();
			item.SetSkillId(skillId, pos);
			dropItemList.Add(item);
		}
	}

	public bool IsSkillUnlock(Eu_SkillName name)
	{
		for (int i = 0; i < unlock_skills.Length; i++)
		{
			if (unlock_skills[i] == (int)name)
			{
				return true;
			}
		}
		return false;
	}

	public void StateWin()
	{
		PlayerData.Instance.StateWin();
		// A win can raise the stage, so the unlocked set is read again before the result view
		// opens.
		unlock_skills = ConfigManager.Instance.GetUnlockSkills(false);
		StateEnd(true);
	}

	public void StateFail()
	{
		SpawnManager.Instance.StopSpawn();
		EnemyManager.CleanEnemy();
		StateEnd(false);
	}

	public void StateQuit()
	{
		SpawnManager.Instance.StopSpawn();
		EnemyManager.CleanEnemy();
		SkillRange.Instance.StateEnd();
		Tower.Instance.StateEnd();
		EnemyManager.AllEnemyDie = null;
		// Drains the list from the front, letting each item clean itself up before removal; unlike
		// StateEnd, no result view opens here.
		while (dropItemList.Count > 0)
		{
			SkillItem skillItem = dropItemList[0];
			skillItem.OnStateEnd();
			dropItemList.Remove(skillItem);
		}
	}

	private void StateEnd(bool is_win)
	{
		BGMManager.Instance.StopPlayFade(false);
		SkillRange.Instance.StateEnd();
		Tower.Instance.StateEnd();
		EnemyManager.AllEnemyDie = null;
		ViewManager.SwitchView(Eu_ViewName.MainView, Eu_ViewName.StateFinalView, 0f, 0.6f);
		while (dropItemList.Count > 0)
		{
			SkillItem skillItem = dropItemList[0];
			skillItem.OnStateEnd();
			dropItemList.Remove(skillItem);
		}
		// The tower rotation is reset only on a win or a loss, not in StateQuit.
		Tower.Instance.ResetRota();
		StateFinalViewCtrl.Instance.StateCase(is_win);
	}

	public void StartState()
	{
		// Music starts one second later, called by method name through Invoke.
		Invoke("PlayBGM", 1f);
		dropItemList = new List<SkillItem>();
		ViewManager.SwitchView(Eu_ViewName.MenuView, Eu_ViewName.MainView, 0.4f, 0.6f);
		EnemyManager.ReadDamage();
		Tower.Instance.ReadParam2();
		Wall.Instance.ReadWallHP();
		// Stage 0 forces the two fixed skills and uses its own State1 spawn sequence; every other
		// stage spawns normally.
		if (PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState) == 0)
		{
			PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.EquipSkill1, (int)Eu_SkillName.FastShoot);
			PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.EquipSkill2, (int)Eu_SkillName.RockSpine);
			SpawnManager.Instance.State1();
		}
		else
		{
			SpawnManager.Instance.StartSpawn();
		}
	}

	public void RemoveDropItem(SkillItem item)
	{
		dropItemList.Remove(item);
	}

	public int GetDropItemNumber()
	{
		return dropItemList.Count;
	}

	private void PlayBGM()
	{
		BGMManager.Instance.StartPlay();
	}
}
