/*
 * Serves game configuration as a singleton. It turns the stage and difficulty read from PlayerData
 * into coin rewards, monster counts, unlocked enemy and skill ids and skill-slot counts, and
 * supplies skill stats and localized text. skill_attr_list is indexed by the integer value of
 * Eu_SkillName, so its order must follow that enum. Each SkillAttr derives two level-scaled
 * values, a level cap and upgrade labels from the level stored in PlayerData. PlayerData.Instance
 * must exist before construction, because some SkillAttr field initializers query it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigManager
{
    private int TestCount;// for test
    public int StateCoin;
    public int EnemyCoin;

    //skill
    public const int SkillUpgradeBase = 100;
    public const int SkillUpgradeCoinIncrease = 300;
    public const int MaxSkillLevel = 7;
    public const float HPIncreasePerState = 0.05f;

    /// <summary>
    /// Splits a stage's coin budget into StateCoin and EnemyCoin. The budget adds two
    /// GetCoinByStatePLun terms. The first uses the slot count plus one, taken from TrueGameState
    /// rather than State. The second uses State/20 capped at 5, lowered by one at 70 and again at
    /// 100, with offset -2. Example: State 7, 2 slots, 34 enemies: budget 239 + 0, EnemyCoin
    /// 239/3/34 = 2, StateCoin (239 - 68)/2 + 1 = 86.
    /// </summary>
    public void CalculateCoin(int EnemyNumber, int State)
    {
        int skill_number = GetSkillGridNumber() + 1;
        int skill_level = State / SkillGridIncrease;
        if (skill_level > MaxSkillGrid)
        {
            skill_level = MaxSkillGrid;
        }
        if (State >= 70)
        {
            skill_level--;
        }
        if (State >= 100)
        {
            skill_level--;
        }
        int total_coin;
        total_coin = GetCoinByStatePLun(State, skill_number, 5);
        TestCount = GetCoinByStatePLun(State, skill_level, 5, -2);
        total_coin += TestCount;

        // At stage 0 the whole budget goes to StateCoin and EnemyCoin keeps its previous value.
        if (State == 0)
        {
            //暂时测试用
            StateCoin = total_coin;
            return;
        }

        //每一关 三分之一奖励给击杀敌人，剩余的一半给过关
        EnemyCoin = total_coin / 3 / EnemyNumber;
        if (EnemyCoin < 1)
        {
            EnemyCoin = 1;
        }

        StateCoin = total_coin - EnemyCoin * EnemyNumber;
        StateCoin /= 2;
        StateCoin += 1;
    }

    /// <summary>
    /// Coin for one stage, counted in rounds of statePLun stages. The base is 100 * skillNumber
    /// over the sum of 1.1^i, which is 6.1051 for 5. It is raised 10% per stage into the current
    /// round. Then 300 * skillNumber / statePLun, in integer division, is added per round after
    /// offset, and the result is rounded half up. Example: state 7, skillNumber 3: 49.14, two
    /// stages in gives 59.46, plus 180 is 239.46, returned as 239.
    /// </summary>
    int GetCoinByStatePLun(int state, int skillNumber, int statePLun, int offset = 0)
    {
        if (skillNumber <= 0)
        {
            return 0;
        }
        float denominator = 0;//也就是 分母
        float rate = 1;
        for (int i = 0; i < statePLun; i++)
        {
            for (int ii = 0; ii < i; ii++)
            {
                rate *= 1.1f;
            }
            denominator += rate;
            rate = 1;
        }

        //把100看成消耗了100元 看要这么多砖的话 剩余多少钱
        float Coin = (SkillUpgradeBase * skillNumber) / denominator;
        //计算递增量
        float radio = (float)state / statePLun;
        int plun = (int)radio;//第几轮
        for (int i = 0; i < state - statePLun*plun; i++)
        {
            Coin *= 1.1f;
        }
        // A negative offset lowers the round count and can reduce the coin.
        plun += offset;
        //每关递增300

        Coin += plun * (SkillUpgradeCoinIncrease * skillNumber)/statePLun;
        //四舍五入算一个关的金币总量
        int trueCoin = (int)Coin;
        if((Coin-trueCoin)>=0.5f)
        {
            trueCoin++;
        }
        return trueCoin;

    }

    //odds
    float[] oddsList = { 4f, 2f, 0.5f };
    /// <summary>
    /// Rolls a skill drop, where n is owned skills plus drop items already out, and the draw lies
    /// in [1, 101). n = 0 wins at 4 or below (about 3%) and n = 1 at 2 or below (about 1%). n = 2
    /// never wins, since 0.5 is under the lowest draw, and n of 3 or more uses 0.
    /// </summary>
    public bool GetSkillDropOdds()
    {
        float first = Random.Range(1f, 101f);
        int n = MainViewCtrl.Instance.GetSkillOwnNumber();
        n += GameLoader.Instance.GetDropItemNumber();
        float be = 0;
        if (n < oddsList.Length)
        {
            be = oddsList[n];
        }
        return first <= be;
    }

    //monster
    public const int SecPerState = 55;
    public int MonsterSpawnNumberBase = 27;
    public const int BeginIncreaseMonsterState = 0;
    public float IncreaseMonsterPerState = 1f;
    public const int MaxMonsterNumber = 100;

    /// <summary>
    /// Difficulty 0 uses base 25 and 0.8 per stage; any other value uses base 27 and 1 per stage,
    /// written into the public fields on every call. Stage 0 or below returns the base; otherwise
    /// the sum is truncated and capped at 100. Example: difficulty 0, stage 10 gives 25 + 8 = 33.
    /// </summary>
    public int GetMonsterSpawnNumber()
    {
        int difficult = PlayerData.Instance.GetPlayerData(Eu_PlayerData.Difficulty);
        if (difficult == 0)
        {
            MonsterSpawnNumberBase = 25;
            IncreaseMonsterPerState = 0.8f;
        }
        else
        {
            MonsterSpawnNumberBase = 27;
            IncreaseMonsterPerState = 1f;
        }

        int state_number = PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState);
        if (state_number <= 0)
        { return MonsterSpawnNumberBase; }
        int result = (int)(state_number * IncreaseMonsterPerState + MonsterSpawnNumberBase);
        if (result >= MaxMonsterNumber)
        { return MaxMonsterNumber; }

        return result;
    }

    /// <summary>
    /// Picks the highest enemy_unlock key not above CurrentGameState and sets is_newEnemy when the
    /// stage equals that key. Example: stage 30 gives key 25 and false; stage 35 gives key 35 and
    /// true. Stage 0 also reports true. The array stored in the dictionary is returned itself.
    /// </summary>
    public int[] GetUnlockEnemy(out bool is_newEnemy)
    {
        is_newEnemy = false;//用于判断当前数量敌人种类的时候是否刚解锁
        int current_state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState);
        int result = 0;
        foreach (int key in enemy_unlock.Keys)
        {
            if (current_state >= key && key > result)
            {
                result = key;
            }
        }
        if (result == current_state)
        {
            is_newEnemy = true;
        }
        return enemy_unlock[result];
    }

    //level
    public const float ThreeProcessTimes = 1.5f;
    public const float LittleMonsterTime = 0.25f;
    public const float MiddleMonsterTime = 0.5f;

    //skill attr
    List<SkillAttr> skill_attr_list = new List<SkillAttr>()
    {
     new SkillAttr(Eu_PlayerData.ArrowLevel,500,0,0.35f,0.45f,Eu_SkillFireType.Immediate),
     new SkillAttr(Eu_PlayerData.FireLevel,200,0,45f,60f,Eu_SkillFireType.Immediate),
     new SkillAttr(Eu_PlayerData.LaserLevel,200,0,2.5f,3.5f,Eu_SkillFireType.Immediate),
     new SkillAttr(Eu_PlayerData.FastShootLevel,2000,0,4,8f,Eu_SkillFireType.Immediate),
     new SkillAttr(Eu_PlayerData.TracerLevel,500,0,20f,28f,Eu_SkillFireType.Immediate),
     new SkillAttr(Eu_PlayerData.ShuRiKenLevel,1000,0,4,6f,Eu_SkillFireType.Immediate),

     new SkillAttr(Eu_PlayerData.RockSpineLevel,2000,0,3.3f,4f,Eu_SkillFireType.Appoint),
     new SkillAttr(Eu_PlayerData.ForceSweepLevel,2000,0,1.8f,2.5f,Eu_SkillFireType.Appoint),
     new SkillAttr(Eu_PlayerData.BladeStomeLevel,250,0,3f,3.5f,Eu_SkillFireType.Appoint),
     new SkillAttr(Eu_PlayerData.SlowDownLevel,1,1.6f,1.5f,2f,Eu_SkillFireType.Appoint),
     new SkillAttr(Eu_PlayerData.ArcaneWallLevel,1,1f,3f,3.5f,Eu_SkillFireType.Appoint),
    };

    //enemy
    public const int MaxSpawnNumber = 3;//同时出现怪物种类上限数量
    public const int MaxEnemyCount = 10;
    /// <summary>
    /// Keys are the first stage for each set; each array repeats the previous one and appends one
    /// newly unlocked enemy id. Lookups rely on key 0 existing.
    /// </summary>
    Dictionary<int, int[]> enemy_unlock = new Dictionary<int, int[]>()
    {
        //最开始的是远程
        { 0,new int[]{1,2,3} },
        { 5,new int[]{1,2,3,6}},
        { 15,new int[]{1,2,3,6,7}},
        { 25,new int[]{1,2,3,6,7,4}},
        { 35,new int[]{1,2,3,6,7,4,9}},
        { 45,new int[]{1,2,3,6,7,4,9,8}},
        { 55,new int[]{1,2,3,6,7,4,9,8,10}},
        { 75,new int[]{1,2,3,6,7,4,9,8,10,5}},
    };

    //player
    public const int SkillGridIncrease = 20;
    public const int MaxSkillGrid = 5;
    public const int StartSkillGridNumber = 2;
    public const int StartWallHP = 30;

    /// <summary>
    /// Laid out like enemy_unlock; the id appended at each key is the one GetNewSkill reports.
    /// </summary>
    Dictionary<int, int[]> skill_unlock = new Dictionary<int, int[]>()
    {
        { 0,new int[]{3,6}},
        { 10,new int[]{3,6,2}},
        { 20,new int[]{3,6,2,7}},
        { 30,new int[]{3,6,2,7,4}},
        { 40,new int[]{3,6,2,7,4,9}},
        { 50,new int[]{3,6,2,7,4,9,1}},
        { 60,new int[]{3,6,2,7,4,9,1,10}},
        { 70,new int[]{3,6,2,7,4,9,1,10,5}},
        { 80,new int[]{3,6,2,7,4,9,1,10,5,8}},
    };

    /// <summary>
    /// Two slots to start, one more per 20 true stages, at most 5. Example: stage 45 gives 45/20 +
    /// 2 = 4; stage 60 and above gives 5.
    /// </summary>
    public int GetSkillGridNumber()
    {
        int true_state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState);
        int result = true_state / SkillGridIncrease + StartSkillGridNumber;
        if (result > MaxSkillGrid)
        {
            result = MaxSkillGrid;
        }
        return result;
    }

    public int GetWallHP()
    {
        return StartWallHP;
    }

    public static ConfigManager Instance;
    public ConfigManager()
    {
        Instance = this;
    }
    /// <summary>
    /// Returns the last id of the skill_unlock entry whose key equals TrueGameState, or -1
    /// otherwise; stage 30 returns 4, stage 31 returns -1.
    /// </summary>
    public int GetNewSkill()
    {
        //在这个地方判断是否解锁新技能
        int true_state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState);
        if (true_state > 0)
        {
            foreach (int key in skill_unlock.Keys)
            {
                if (key == true_state)
                {
                    int[] array = skill_unlock[key];
                    //暂时是这么写的  多个同时解锁也只确保第一个被解锁
                    return array[array.Length - 1];
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Uses the same highest-key search as GetUnlockEnemy, on TrueGameState or CurrentGameState.
    /// Example: stage 25 gives {3,6,2,7}.
    /// </summary>
    public int[] GetUnlockSkills(bool isCurrentState = false)
    {
        int state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState);
        if (isCurrentState)
        {
            state = PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState);
        }
        int result = 0;
        foreach (int key in skill_unlock.Keys)
        {
            if (state >= key && key > result)
            {
                result = key;
            }
        }
        return skill_unlock[result];
    }

    /// <summary>
    /// Any parse failure logs an error and returns default(T), the enum's zero value.
    /// </summary>
    public T StringToEnum<T>(string str)
    {
        try
        { T res = (T)System.Enum.Parse(typeof(T), str); return res; }
        catch (System.Exception e)
        { Debug.LogError("字符转枚举出错"); return default(T); }
    }

    //get skill
    public Eu_SkillFireType GetSkillFireType(Eu_SkillName name)
    {
        int index = (int)name;
        if (skill_attr_list.Count <= index)
        {
            Debug.LogError("配置内没有技能:" + name);
            return Eu_SkillFireType.Immediate;
        }
        return skill_attr_list[index].FireType;
    }

    //创建技能按钮的时候需要
    public List<float> GetSkillInfo(bool get_damage)
    {
        // Walks Eu_SkillName up to Count, taking each skill's first or second parameter at its
        // current level. Missing entries are skipped, which shifts later positions. Arrow's second
        // value becomes 1 - param, so its base 0.35 gives 0.65.
        List<float> result = new List<float>();
        for (int i = 0; i < (int)Eu_SkillName.Count; i++)
        {
            if (skill_attr_list.Count <= i)
            {
                Debug.LogError("配置内没有技能:" + ((Eu_SkillName)i).ToString());
                continue;
            }
            SkillAttr temp = skill_attr_list[i];
            float param;
            if (get_damage)
            {
                param = temp.GetParam(1);
            }
            else
            {
                param = temp.GetParam(2);
                if (i == (int)Eu_SkillName.Arrow)
                {
                    param = 1 - param;
                }
            }
            result.Add(param);
        }
        return result;
    }

    public SkillAttr GetOneSkillInfo(Eu_SkillName data)
    {
        return skill_attr_list[(int)data];
    }

    /// <summary>
    /// Finds the skill by removing "Level" from the PlayerData name, so FireLevel maps to Fire and
    /// both enums must share names. MaxLevel 0 means uncapped and returns false.
    /// </summary>
    public bool GetSkillLevelIsMax(Eu_PlayerData data)
    {
        int s_level = PlayerData.Instance.GetPlayerData(data);
        Eu_SkillName name = StringToEnum<Eu_SkillName>(data.ToString().Replace("Level", string.Empty));
        int max = skill_attr_list[(int)name].MaxLevel;
        if (max != 0 && s_level >= max)
        {
            return true;
        }
        return false;
    }

    //language
    Dictionary<Eu_Text, string[]> LanguageList = new Dictionary<Eu_Text, string[]>()
    {
        {Eu_Text.Damage,new string[]{"伤害","傷害","Damage"}},
        {Eu_Text.NormalAttackDamage,new string[]{"普通攻击伤害","普通攻擊傷害","NormalAttackDamage"}},
        {Eu_Text.Duration,new string[]{"能量","能量","Energy"}},
        {Eu_Text.AttackSpeed,new string[]{"攻击速度","攻擊速度","Attack Speed"}},
        {Eu_Text.NumberOfBullets,new string[]{"子弹数量","子彈數量","Number Of Bullets"}},
        {Eu_Text.Range,new string[]{"范围","範圍","Range"}},
        {Eu_Text.DecelerationEffect,new string[]{"减速效果","減速效果","Deceleration Effect"}},
        {Eu_Text.Stage,new string[]{"关卡","關卡","Stage"}},
        {Eu_Text.CreditTittle,new string[]{"制作组","製作組","Credit"}},
        {Eu_Text.Programme,new string[]{"程序","程序","Programme"}},
        {Eu_Text.Art,new string[]{"美术","美術","Art"}},
        {Eu_Text.Music,new string[]{"音乐","音樂","Music"}},
        {Eu_Text.NetworkTips,new string[]{"请打开网络连接","請打開網絡連接","Please connect to the internet"}},
        {Eu_Text.NoADTips,new string[]{"没有广告,请稍后再试","沒有廣告,請稍後再試","No AD. Please try later"}},
        {Eu_Text.GetCoinTips,new string[]{"你获得了","你獲得了","You got"}},
        {Eu_Text.RemoveAd,new string[]{"去广告","去廣告","Remove AD"}},
        {Eu_Text.RemoveAdReward,new string[]{"每次通关都能获得2倍金币","每次通關都能獲得2倍金幣","Getting double coin each time"}},
        {Eu_Text.Buy,new string[]{"购买","購買","Buy"}},
        {Eu_Text.Cancel,new string[]{"取消","取消","Cancel"}},
        {Eu_Text.Difficulty,new string[]{"难度:","難度:","Difficulty:"}},
        {Eu_Text.Easy,new string[]{"简单","簡單","Easy"}},
        {Eu_Text.Normal,new string[]{"普通","普通","Normal"}},
    };

    /// <summary>
    /// Columns 0 to 2 are simplified Chinese, traditional Chinese and English; -1 reads the saved
    /// Language setting.
    /// </summary>
    public string GetLanguageText(Eu_Text key, int language = -1)
    {
        if (language == -1)
        {
            language = PlayerData.Instance.GetPlayerData(Eu_PlayerData.Language);
        }
        return LanguageList[key][language];
    }
}


/// <summary>
/// Holds one skill's two level-scaled parameters, its level cap and fire type; the level is read
/// from PlayerData through P_Data on each call.
/// </summary>
public class SkillAttr
{
    class Param
    {
        public float Value;
        public float Increase;
        public float Max;
        public Param(float v, float i, float m)
        {
            Value = v;
            Increase = i;
            Max = m;
        }
    }
    Param[] list;
    public int MaxLevel;//0为无上限
    public Eu_SkillFireType FireType;
    public Eu_PlayerData P_Data;
    /// <summary>
    /// The first parameter gains 20% of its base per level, except SlowDown's. SlowDown's first
    /// parameter, like every second parameter, gets the rate that reaches Max in seven levels.
    /// Example: Arrow's second parameter gets 0.1 / 2.45 ≈ 0.0408, and 0.35 * (1 + 7 * 0.0408) =
    /// 0.45.
    /// </summary>
    public SkillAttr(Eu_PlayerData data, float v1, float m1, float v2, float m2, Eu_SkillFireType t)
    {
        P_Data = data;
        list = new Param[2];
        list[0] = new Param(v1, 0.2f, m1);
        if (data == Eu_PlayerData.SlowDownLevel)
        {
            list[0].Increase = (list[0].Max - list[0].Value) / (list[0].Value * ConfigManager.MaxSkillLevel);
        }
        list[1] = new Param(v2, 0, m2);
        list[1].Increase = (list[1].Max - list[1].Value) / (list[1].Value * ConfigManager.MaxSkillLevel);

        MaxLevel = 0;
        // A cap exists only when both maxima are set, which here means SlowDown and ArcaneWall. It
        // is the larger level count needed to reach Max, rounded up, plus default item levels.
        // ArcaneWall's first parameter already equals Max and needs 0 levels.
        if (m1 != 0 && m2 != 0)
        {
            Param param = list[0];
            float level = param.Max / param.Value;
            level -= 1;
            level /= param.Increase;

            param = list[1];
            float temp_level = param.Max / param.Value;
            temp_level -= 1;
            temp_level /= param.Increase;

            if (temp_level > level)
            { level = temp_level; }
            // float error leaves 7 levels as 7.0000x, which would round up to 8
            level = (float)System.Math.Round(level, 3);

            if (level - (int)level == 0)
            {
                MaxLevel = (int)level;
            }
            else
            {
                MaxLevel = (int)level + 1;
            }
            //加上默认物品的技能等级数
            MaxLevel += PlayerData.Instance.GetDefaultSkillValue(data);
        }

        FireType = t;
    }

    /// <summary>
    /// id is 1-based. Only id 2 removes default item levels, so the first parameter counts them. At
    /// MaxLevel or above, Max is returned; otherwise a nonzero Max clamps the result.
    /// </summary>
    public float GetParam(int id)
    {
        Param param = list[id - 1];
        int level = PlayerData.Instance.GetPlayerData(P_Data);
        if (id == 2)
        {
            //笨办法 减去默认物品的技能等级数
            level -= PlayerData.Instance.GetDefaultSkillValue(P_Data);
        }
        if (MaxLevel != 0 && level >= MaxLevel)
        {
            return param.Max;
        }
        float result = 0;
        // Each level adds 20% of base, plus a quarter of that for every level after the first;
        // Fire at stored level 3 is 200 + 120 + 20 = 340.
        if (P_Data != Eu_PlayerData.SlowDownLevel && id == 1)
        {
            //当前等级的增长量
            float cur_increase = param.Value * param.Increase;
            //参看插画  计算每次增长值的总值
            result = param.Value + (cur_increase) * level + (level - 1) * (cur_increase / 4);
        }
        else
        {
            // Linear growth: SlowDown's second parameter at level 7 is 1.5 * (1 + 7 * 0.0476) ≈ 2.
            result = param.Value * (param.Increase * level + 1);
        }

        if (param.Max != 0 && result > param.Max)
        {
            result = param.Max;
        }
        return result;
    }

    /// <summary>
    /// Builds two labels such as "Damage +60%" in the saved language; data picks the labels and
    /// default count, P_Data the level. Both percentages use Increase times (level minus defaults),
    /// truncated, so Arrow at level 3 shows +60% and +12%. A value reaching a nonzero Max shows
    /// MAX. is_max compares the raw level with MaxLevel.
    /// </summary>
    public string[] GetIncreaseText(Eu_PlayerData data, out bool is_max)
    {
        int language = PlayerData.Instance.GetPlayerData(Eu_PlayerData.Language);
        int level = PlayerData.Instance.GetPlayerData(P_Data);

        is_max = false;//当前是不是到顶级
        if (MaxLevel != 0 && level >= MaxLevel)
        {
            is_max = true;
        }

        string[] result = new string[2];
        string[] arrow_name = new string[2];

        arrow_name[0] = ConfigManager.Instance.GetLanguageText(Eu_Text.Damage, language);
        arrow_name[1] = ConfigManager.Instance.GetLanguageText(Eu_Text.Duration, language);

        if (data == Eu_PlayerData.ArrowLevel)
        {
            arrow_name[0] = ConfigManager.Instance.GetLanguageText(Eu_Text.NormalAttackDamage, language);
            arrow_name[1] = ConfigManager.Instance.GetLanguageText(Eu_Text.AttackSpeed, language);
        }
        else if (data == Eu_PlayerData.TracerLevel)
        {
            arrow_name[1] = ConfigManager.Instance.GetLanguageText(Eu_Text.NumberOfBullets, language);
        }
        else if (data == Eu_PlayerData.RockSpineLevel ||
            data == Eu_PlayerData.ForceSweepLevel ||
            data == Eu_PlayerData.BladeStomeLevel ||
            data == Eu_PlayerData.ArcaneWallLevel)
        {
            arrow_name[1] = ConfigManager.Instance.GetLanguageText(Eu_Text.Range, language);
        }
        else if (data == Eu_PlayerData.SlowDownLevel)
        {
            arrow_name[0] = ConfigManager.Instance.GetLanguageText(Eu_Text.DecelerationEffect, language);
            arrow_name[1] = ConfigManager.Instance.GetLanguageText(Eu_Text.Range, language);
        }

        for (int i = 0; i < list.Length; i++)
        {
            Param param = list[i];
            float increase = param.Increase * (level - PlayerData.Instance.GetDefaultSkillValue(data));
            float cur_value = param.Value * (increase + 1);
            string temp_text = string.Empty;
            if (param.Max != 0 && cur_value >= param.Max)
            {
                temp_text = "MAX";
            }
            else
            {
                temp_text = string.Format("+{0}%", (int)(increase * 100));
            }

            result[i] = string.Format("{0} {1}", arrow_name[i], temp_text);
        }

        if (data == Eu_PlayerData.ArcaneWallLevel)
        {
            result[0] = string.Empty;
        }

        return result;
    }
}
