/*
 * Sends the enemies of a stage. ConfirmSpawnEnemys picks the stage's enemy kinds (shown by the
 * menu, then spawned by the stage); StartSpawn sends GetMonsterSpawnNumber of them over
 * SecPerState seconds from the right, each in a random lane, and calls AllEnemySpawned after the
 * last. State1 is the tutorial: two small groups, each stopped once in the field while a finger
 * shows the skill to use (FastShoot, then RockSpine). SpawnExternal places one enemy (the split
 * enemy's halves).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other classes reach the spawner only through it, so one SpawnManager is
    /// expected per scene.
    /// </summary>
    public static SpawnManager Instance;

    /// <summary>
    /// 每条路的y，层级越大越靠前
    /// </summary>
    static readonly float[] lane_y = { 2f, 0.75f, -0.5f, -1.75f, -3f };

    /// <summary>
    /// Enemies appear at x = 12 and move toward smaller x: the tutorial waits while any enemy is
    /// still past FieldX (4).
    /// </summary>
    const float SpawnX = 12f;

    /// <summary>
    /// 教程里敌人走到这个x以内算进场
    /// </summary>
    const float FieldX = 4f;

    /// <summary>
    /// Filled only by ConfirmSpawnEnemys, and DoSpawn draws every kind from it, so
    /// ConfirmSpawnEnemys has to run before StartSpawn.
    /// </summary>
    private int[] spawn_enemys;

    /// <summary>
    /// Only SpawnExternal changes it, adding 2 per enemy (2, 4, 6 …). Each enemy passes its value
    /// with its lane to Enemy.SetSpriteLayer, so no two enemies get the same order.
    /// </summary>
    private int order;

    /// <summary>
    /// Set only while a tutorial hint is up; DoState1 resumes once Unity reports the destroyed
    /// finger as null, and StopSpawn uses it to tell that a tutorial was left midway.
    /// </summary>
    private Finger finger;

    void Awake()
    {
        Instance = this;
    }

    public int[] ConfirmSpawnEnemys()
    {
        bool is_new_enemy;
        // The list copies ConfigManager's enemies, so the removals below change only this copy.
        List<int> unlock = new List<int>(ConfigManager.Instance.GetUnlockEnemy(out is_new_enemy));
        List<int> result = new List<int>();
        if (is_new_enemy)
        {
            // 新解锁的敌人在数组最后
            result.Add(unlock[unlock.Count - 1]);
            unlock.RemoveAt(unlock.Count - 1);
        }
        // Each pick is removed, so kinds never repeat. For example, unlocked {1,2,3,4} with 4 new
        // and MaxSpawnNumber 3 gives 4 first, then two random kinds from {1,2,3}.
        while (result.Count < ConfigManager.MaxSpawnNumber && unlock.Count > 0)
        {
            int i = Random.Range(0, unlock.Count);
            result.Add(unlock[i]);
            unlock.RemoveAt(i);
        }
        spawn_enemys = result.ToArray();
        return spawn_enemys;
    }

    public void StartSpawn()
    {
        // Stops any DoSpawn or DoState1 that is still running, so two waves never feed enemies at
        // once.
        StopAllCoroutines();
        StartCoroutine(DoSpawn());
    }

    IEnumerator DoSpawn()
    {
        int number = ConfigManager.Instance.GetMonsterSpawnNumber();
        ConfigManager.Instance.CalculateCoin(number, PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState));
        // The float cast keeps the fraction: 60 s over 40 enemies is 1.5 s, not 1. The wait comes
        // before each spawn, so the last enemy appears at the end of SecPerState. With 0 enemies
        // the loop is skipped and AllEnemySpawned fires at once.
        float interval = (float)ConfigManager.SecPerState / number;
        for (int i = 0; i < number; i++)
        {
            yield return new WaitForSeconds(interval);
            // Kinds may repeat here; each spawn draws uniformly from spawn_enemys.
            int id = spawn_enemys[Random.Range(0, spawn_enemys.Length)];
            SpawnExternal(EnemyName(id), Random.Range(0, lane_y.Length), 0, SpawnX);
            // (i + 1) / number reaches exactly 1 with the last enemy.
            MainViewCtrl.Instance.SetStateProcess((float)(i + 1) / number);
        }
        GameLoader.Instance.AllEnemySpawned();
    }

    public void StopSpawn()
    {
        // Undoes what DoState1 changed: the mask, disabled input and the skill bars, with the same
        // DisableSkillBar(3) call the tutorial makes when it finishes.
        StopAllCoroutines();
        if (finger != null)
        {
            // 教程中途退出：收起手指和遮罩
            Destroy(finger.gameObject);
            TopBar.Instance.ShowMask(false);
            InputManager.Instance.Disable = false;
            MainViewCtrl.Instance.DisableSkillBar(3);
        }
    }

    /// <summary>
    /// layer indexes lane_y (0–4); y_offset shifts within the lane. The position is set before
    /// Init, and the enemy is returned so callers can track it.
    /// </summary>
    public Enemy SpawnExternal(string name, int layer, float y_offset, float x)
    {
        GameObject go = GameObjectPool.Instance.GetObject(name);
        go.transform.SetParent(GameLoader.Instance.Layer);
        go.transform.position = new Vector3(x, lane_y[layer] + y_offset, 0);
        Enemy enemy = go.GetComponent<Enemy>();
        order += 2;
        enemy.SetSpriteLayer(layer, order);
        enemy.Init();
        return enemy;
    }

    static string EnemyName(int id)
    {
        // Pool key: id 3 gives "enemy03", id 12 gives "enemy12".
        return "enemy" + id.ToString("00");
    }

    public void State1()
    {
        StopAllCoroutines();
        StartCoroutine(DoState1());
    }

    IEnumerator DoState1()
    {
        int[][] groups = { new int[] { 1, 1, 2 }, new int[] { 1, 2, 1 } };
        int number = groups[0].Length + groups[1].Length;
        // 3 + 3 = 6 enemies.
        ConfigManager.Instance.CalculateCoin(number, 0);
        int spawned = 0;
        for (int g = 0; g < groups.Length; g++)
        {
            // 塔先不射，等手指提示后才开始
            Tower.Instance.ChangeShootState(false);
            List<Enemy> group = new List<Enemy>();
            for (int i = 0; i < groups[g].Length; i++)
            {
                yield return new WaitForSeconds(1f);
                // Lanes 2 + i % 3, so the three enemies of a group use lanes 2, 3 and 4.
                group.Add(SpawnExternal(EnemyName(groups[g][i]), 2 + i % 3, 0, SpawnX));
                spawned++;
                MainViewCtrl.Instance.SetStateProcess((float)spawned / number);
            }
            while (group.Exists(e => e.transform.position.x > FieldX))
            {
                yield return null;
            }
            // Freezes the enemies in the field until the finger is clicked away.
            EnemyManager.StopAllEnemy(true);
            InputManager.Instance.Disable = true;
            TopBar.Instance.ShowMask(true);
            finger = GameObjectPool.Instance.GetObject("Finger").GetComponent<Finger>();
            finger.transform.SetParent(GameLoader.Instance.UICanvas.transform, false);
            if (g == 0)
            {
                // 只留立即释放条，手指点在FastShoot上
                MainViewCtrl.Instance.DisableSkillBar(1);
                Vector3 pos = MainViewCtrl.Instance.GetSkillUIPos(0);
                finger.MoveBetweenPoint(pos, pos);
            }
            else
            {
                // 只留指定释放条，手指从RockSpine拖到离它最近的敌人身上
                MainViewCtrl.Instance.DisableSkillBar(2);
                Vector3 icon = MainViewCtrl.Instance.GetSkillUIPos(1);
                Vector3 target = GameLoader.Instance.WorldToUI(group[0].transform.position);
                // Starts from the first enemy and keeps a later one only if it is strictly closer
                // to the icon, so ties go to the earlier spawned enemy.
                foreach (Enemy e in group)
                {
                    Vector3 pos = GameLoader.Instance.WorldToUI(e.transform.position);
                    if (Vector3.Distance(icon, pos) < Vector3.Distance(icon, target))
                    {
                        target = pos;
                    }
                }
                finger.MoveBetweenPoint(icon, target);
            }
            // Finger.OnClick放开游戏并销毁手指
            while (finger != null)
            {
                yield return null;
            }
            Tower.Instance.ChangeShootState(true);
            // Only the first group has to be cleared before the second appears; after the second
            // hint, AllEnemySpawned comes right away.
            if (g == 0)
            {
                while (!EnemyManager.IsAllEnemyDie)
                {
                    yield return null;
                }
            }
        }
        MainViewCtrl.Instance.DisableSkillBar(3);
        GameLoader.Instance.AllEnemySpawned();
    }
}
