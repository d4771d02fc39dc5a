// The rules the menu and the stages rest on: ConfigManager, PlayerData, SkillAttr.
// Expected values: the examples in the code's comments, or worked by hand from the rule; all checked by running.
using Xunit;
using static GameRun;

public class RulesTests
{
    static void Set(Eu_PlayerData key, int value) => PlayerData.Instance.PlayerDataSetValue(key, value);

    [Fact]
    public void ConfigManagerStageRules()
    {
        Start("TrueGameState=7");
        ConfigManager cm = ConfigManager.Instance;
        cm.CalculateCoin(34, 7); // the comment's example: 2 slots, budget 239
        Assert.Equal(2, cm.EnemyCoin);
        Assert.Equal(86, cm.StateCoin);
        cm.CalculateCoin(30, 70); // second term with 70/20 - 1 = 2 and offset -2: budget 2569 + 1473
        Assert.Equal(44, cm.EnemyCoin);
        Assert.Equal(1362, cm.StateCoin);
        cm.CalculateCoin(6, 0); // stage 0: all the budget (49) to StateCoin, EnemyCoin kept
        Assert.Equal(44, cm.EnemyCoin);
        Assert.Equal(49, cm.StateCoin);

        Set(Eu_PlayerData.CurrentGameState, 0);
        Assert.Equal(25, cm.GetMonsterSpawnNumber()); // stage 0: the base
        Set(Eu_PlayerData.Difficulty, 1);
        Set(Eu_PlayerData.CurrentGameState, 90);
        Assert.Equal(100, cm.GetMonsterSpawnNumber()); // 27 + 90, capped

        // true stage, grids, new skill
        int[] rows = { 19, 2, -1, 20, 3, 7, 30, 3, 4, 31, 3, -1, 45, 4, -1, 100, 5, -1 };
        for (int i = 0; i < rows.Length; i += 3)
        {
            Set(Eu_PlayerData.TrueGameState, rows[i]);
            Assert.Equal(rows[i + 1], cm.GetSkillGridNumber());
            Assert.Equal(rows[i + 2], cm.GetNewSkill());
        }

        bool isNew;
        Set(Eu_PlayerData.CurrentGameState, 30);
        Assert.Equal(new[] { 1, 2, 3, 6, 7, 4 }, cm.GetUnlockEnemy(out isNew)); // key 25
        Assert.False(isNew);
        Set(Eu_PlayerData.CurrentGameState, 35);
        Assert.Equal(9, cm.GetUnlockEnemy(out isNew)[6]);
        Assert.True(isNew);
        Set(Eu_PlayerData.CurrentGameState, 0);
        Assert.Equal(new[] { 1, 2, 3 }, cm.GetUnlockEnemy(out isNew));
        Assert.True(isNew);
    }

    [Fact]
    public void PlayerDataRules()
    {
        Start("PalyerCoin=500", "ArrowLevel=2", "TrueGameState=5", "CurrentGameState=2", "ForceSweepLevel=-1");
        PlayerData pd = PlayerData.Instance;
        Assert.Equal(400, pd.GetUpgradeNeedCoin(Eu_PlayerData.ArrowLevel));
        Assert.True(pd.Upgrade(Eu_PlayerData.ArrowLevel)); // the comment's example: level 3, 100 coins left
        Assert.Equal(3, Saved("ArrowLevel"));
        Assert.Equal(100, Saved("PalyerCoin"));
        Assert.Equal(700, pd.GetUpgradeNeedCoin(Eu_PlayerData.ArrowLevel));
        Assert.False(pd.Upgrade(Eu_PlayerData.ArrowLevel)); // too few coins
        Assert.Equal(3, Saved("ArrowLevel"));
        Assert.Equal(100, Saved("PalyerCoin"));
        Set(Eu_PlayerData.PalyerCoin, 99999);
        Set(Eu_PlayerData.ArcaneWallLevel, 20);
        Assert.False(pd.Upgrade(Eu_PlayerData.ArcaneWallLevel)); // at its cap
        Assert.Equal(20, Saved("ArcaneWallLevel"));

        pd.StateWin(); // the comment's example: a win on stage 2 after reaching 5
        Assert.Equal(3, Saved("CurrentGameState"));
        Assert.Equal(5, Saved("TrueGameState"));
        Set(Eu_PlayerData.CurrentGameState, 5);
        pd.StateWin();
        Assert.Equal(6, Saved("TrueGameState"));

        // a missing key reads its default, writes it back and tells the listeners; a stored -1 is missing too
        bool told = false;
        pd.NotifyWhenDataChange(Eu_PlayerData.BladeStomeLevel, () => told = true);
        Assert.Equal(-1, Saved("BladeStomeLevel"));
        Assert.Equal(17, pd.GetPlayerData(Eu_PlayerData.BladeStomeLevel));
        Assert.Equal(17, Saved("BladeStomeLevel"));
        Assert.True(told);
        Assert.Equal(5, pd.GetPlayerData(Eu_PlayerData.ForceSweepLevel));
        Assert.Equal(5, Saved("ForceSweepLevel"));
    }

    [Fact]
    public void SkillAttrRules()
    {
        Start("FireLevel=3", "ArrowLevel=8", "SlowDownLevel=16", "ArcaneWallLevel=20");
        ConfigManager cm = ConfigManager.Instance;
        Assert.Equal(340f, cm.GetOneSkillInfo(Eu_SkillName.Fire).GetParam(1), 3); // the comment's example
        Assert.Equal(0.45f, cm.GetOneSkillInfo(Eu_SkillName.Arrow).GetParam(2), 3); // 0.35 * (1 + 7 * 0.0408)
        Assert.Equal(0.55f, cm.GetSkillInfo(false)[0], 3); // the arrow's interval: 1 - that
        Assert.Equal(2f, cm.GetOneSkillInfo(Eu_SkillName.SlowDown).GetParam(2), 3); // 1.5 * (1 + 7 * 0.0476)
        Assert.Equal(0, cm.GetOneSkillInfo(Eu_SkillName.Arrow).MaxLevel); // uncapped
        Assert.False(cm.GetSkillLevelIsMax(Eu_PlayerData.ArrowLevel));

        SkillAttr wall = cm.GetOneSkillInfo(Eu_SkillName.ArcaneWall);
        Assert.Equal(20, wall.MaxLevel); // 13 default levels + 7 to reach its 3.5 range
        bool max;
        Assert.Equal(new[] { "", "范围 MAX" }, wall.GetIncreaseText(Eu_PlayerData.ArcaneWallLevel, out max));
        Assert.True(max);
        Assert.True(cm.GetSkillLevelIsMax(Eu_PlayerData.ArcaneWallLevel));
        Set(Eu_PlayerData.ArcaneWallLevel, 19);
        Assert.Equal(new[] { "", "范围 +14%" }, wall.GetIncreaseText(Eu_PlayerData.ArcaneWallLevel, out max));
        Assert.False(max);
    }

    [Fact]
    public void SlowDownIsCappedWhereItsValuesReachMax()
    {
        Start("SlowDownLevel=16"); // 9 default levels + 7
        bool max;
        string[] text = ConfigManager.Instance.GetOneSkillInfo(Eu_SkillName.SlowDown).GetIncreaseText(Eu_PlayerData.SlowDownLevel, out max);
        Assert.Equal(new[] { "减速效果 MAX", "范围 MAX" }, text);
        Assert.True(max);
    }
}
