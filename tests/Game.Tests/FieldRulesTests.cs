// Rules the field rests on (EnemyManager's picks and ranges, the win's hook), on enemies placed in a quiet stage.
using UnityEngine;
using Xunit;

public class FieldRulesTests
{
    [Fact]
    public void EnemyManagerPicksTheNearestAndHurtsByCircleAndColumn()
    {
        Field.Start(true, "TrueGameState=5", "CurrentGameState=5");
        // The last number acts as the x position: mid stands at 3, near at 0.4 and far at 6. The
        // column check at the SlowEnemyDown step bears this out.
        Enemy mid = Field.Put("enemy06", 4, 3), near = Field.Put("enemy06", 2, 0.4f), far = Field.Put("enemy06", 2, 6);
        Vector3 c = new Vector3(0, -0.5f, 0);
        // The result has exactly two slots, nearest first, so near comes before mid. Far is third
        // nearest and gets no slot even though radius 20 would reach it.
        Assert.Equal(new[] { near, mid }, EnemyManager.GetCricleEnemy(c, 20, false));
        // With radius 1 only near is in reach, so the second slot holds null rather than the array
        // getting shorter.
        Assert.Equal(new[] { near, null }, EnemyManager.GetCricleEnemy(c, 1, false));

        // the column takes those within x ± range, whatever their lane
        EnemyManager.SlowEnemyDown(new Vector3(3, 2, 0), 2.5f, 1.5f);
        // Only mid's x of 3 lies within 3 ± 1.5 (1.5 to 4.5), so only mid is halved to 0.5. Near
        // at 0.4 and far at 6 keep speed 1.
        Assert.Equal(new[] { 1f, 1f, 0.5f }, new[] { far.MoveSpeed, near.MoveSpeed, mid.MoveSpeed });

        int arrow = Field.Damage(Eu_SkillName.Arrow), laser = Field.Damage(Eu_SkillName.Laser);
        Assert.True(EnemyManager.CricleDamage(c, 20, Eu_SkillName.Arrow));
        // Arrow with radius 20 still hurts only the single nearest enemy, so only near loses one
        // arrow hit.
        Assert.Equal(new[] { 0, arrow, 0 }, new[] { far.Max_HP - far.HP, near.Max_HP - near.HP, mid.Max_HP - mid.HP });
        // With the extra true argument, the laser hits every enemy within 5 of c: near and mid,
        // but not far at x 6.
        Assert.True(EnemyManager.CricleDamage(c, 5, Eu_SkillName.Laser, true));
        Assert.Equal(new[] { 0, arrow + laser, laser }, new[] { far.Max_HP - far.HP, near.Max_HP - near.HP, mid.Max_HP - mid.HP });
        // With nobody within 1 of x -20, CricleDamage returns false.
        Assert.False(EnemyManager.CricleDamage(new Vector3(-20, 0, 0), 1, Eu_SkillName.Arrow));
    }

    [Fact]
    public void DeathsWinOnlyOnceAllHaveSpawned()
    {
        Field.Start(true, "TrueGameState=5", "CurrentGameState=5");
        Enemy a = Field.Put("enemy01", 2, 5);
        a.GetDamage(a.HP); // all dead while the spawner still sends
        // Half a second gives any delayed check time to run; even so, the stage stays 5 and no
        // result view opens.
        GameRun.Run("wait 0.5");
        Assert.Equal(5, GameRun.Saved("CurrentGameState"));
        Assert.False(ViewManager.IsViewOpen(Eu_ViewName.StateFinalView));

        Enemy b = Field.Put("enemy01", 2, 5);
        // This marks spawning as done while b still lives, so the win can only come with b's
        // death.
        GameLoader.Instance.AllEnemySpawned();
        Assert.Equal(5, GameRun.Saved("CurrentGameState"));
        b.GetDamage(b.HP);
        // The last death after spawning has ended moves CurrentGameState from 5 to 6 and opens
        // StateFinalView.
        Assert.Equal(6, GameRun.Saved("CurrentGameState"));
        Assert.True(ViewManager.IsViewOpen(Eu_ViewName.StateFinalView));
    }
}
