// Playing a stage: spawning and the tower, the enemies' kinds, winning, losing, progress kept.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Shared by the stage, skill and tutorial tests: a stage started with the menu's play button.
static class Field
{
    /// <summary>
    /// The click command every stage test sends to leave the menu and start the stage, either
    /// directly or through Start.
    /// </summary>
    public const string Play = "click MenuView/ShowPart/MainPart/PlayButton";

    // Starts the save and plays; quiet: no spawning, a silent tower, for enemies placed by hand.
    public static void Start(bool quiet, params string[] save)
    {
        GameRun.Start(save);
        GameRun.Run(Play);
        if (quiet)
        {
            SpawnManager.Instance.StopSpawn();
            Tower.Instance.ChangeShootState(false);
        }
        // The wait runs after spawning and shooting are switched off, so no enemy appears and no
        // arrow flies during this second.
        GameRun.Run("wait 1");
    }

    // An enemy placed as the spawner places each one.
    public static Enemy Put(string name, int lane, float x) => SpawnManager.Instance.SpawnExternal(name, lane, 0, x);

    /// <summary>
    /// Unity's FindObjectsOfType skips inactive objects by default, so an enemy that has been
    /// deactivated drops out of this list.
    /// </summary>
    public static Enemy[] Enemies => Object.FindObjectsOfType<Enemy>();

    /// <summary>
    /// Turns the wall's HP share into whole points by multiplying it by the configured wall HP: a
    /// share of 0.25 on a 40-point wall gives 10. Rounding rather than casting keeps a product such
    /// as 28.9999 reading as 29.
    /// </summary>
    public static int Wall => (int)Math.Round(global::Wall.Instance.GetWallHPPercent() * ConfigManager.Instance.GetWallHP());

    /// <summary>
    /// Reads the PalyerCoin key from the save, so this counts only coins the game has already
    /// written there.
    /// </summary>
    public static int Coins => GameRun.Saved("PalyerCoin");

    // One hit of the skill at its saved level.
    public static int Damage(Eu_SkillName skill) => (int)ConfigManager.Instance.GetSkillInfo(true)[(int)skill];

    public static string Look() => GameRun.Run("look");

    // A world point as the player types it.
    public static string At(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);

    // Frames until done, for at most the seconds given.
    public static bool Until(Func<bool> done, float seconds)
    {
        // Checks the condition before each frame and runs at most seconds times 60 frames, so 1.5
        // s allows 90. The final call to done() also counts a condition met on the last frame.
        for (int i = 0; i < seconds * 60 && !done(); i++)
            PlayerLoop.Frame();
        return done();
    }
}

public class StageTests
{
    [Fact]
    public void PlayBringsThePreviewedEnemiesAndTheTowerShootsThem()
    {
        GameRun.Start("PalyerCoin=100", "TrueGameState=45", "CurrentGameState=45", "ArrowLevel=20"); // 3 of 8 kinds
        // Reads the menu's preview images before Play and pads each number to two digits, so
        // "[enemy 7]" becomes "enemy07". This matches the enemy object names compared below.
        var kinds = Regex.Matches(Field.Look(), @"Prevue\d/EnemyImage: \[enemy (\d+)\]").Select(m => "enemy" + m.Groups[1].Value.PadLeft(2, '0')).ToList();
        GameRun.Run(Field.Play, "wait 1");
        string look = Field.Look();
        Assert.Contains("MainView/ShowPart/HPBar: slider 1.00", look);
        Assert.DoesNotContain("MenuView", look);
        // Waits up to 10 s for any enemy to drop below its Max_HP.
        Assert.True(Field.Until(() => Field.Enemies.Any(e => e.HP < e.Max_HP), 10), "arrows hurt");
        Assert.Contains("bullet arrow", Field.Look());
        GameRun.Run("wait 0.2");
        LifeBar[] bars = Object.FindObjectsOfType<LifeBar>();
        Assert.NotEmpty(bars); // each on a living enemy, showing its HP, where it is
        // The fill must equal HP / Max_HP exactly, and the bar must sit within 0.1 of the enemy's
        // LifeBarPos after conversion to UI space.
        Assert.All(bars, b => Assert.True(b.Target != null && b.Target.gameObject.activeSelf && b.Bar.value == (float)b.Target.HP / b.Target.Max_HP
            && Vector3.Distance(GameLoader.Instance.WorldToUI(b.Target.LifeBarPos.position), b.transform.position) < 0.1f));

        Assert.True(Field.Until(() => Field.Coins > 100, 15), "a killed enemy pays");
        // The coins gained since the start must be a whole multiple of EnemyCoin: with an
        // EnemyCoin of 5, reaching 115 gives 15 % 5 = 0.
        Assert.Equal(0, (Field.Coins - 100) % ConfigManager.Instance.EnemyCoin);
        look = Field.Look();
        Assert.All(Field.Enemies, e => Assert.Contains(e.name.Replace("_1", ""), kinds)); // enemy08 splits in two enemy08_1
        Assert.All(Object.FindObjectsOfType<LifeBar>(), b => Assert.True(b.Target != null && b.Target.gameObject.activeSelf, "a dead one's bar goes"));
        Assert.Matches("effect (die|boom)_eff", look);
        // The pattern accepts 0.01 through 0.99 but not 0.00 or 1.00.
        Assert.Matches(@"StateBar: slider 0\.(0[1-9]|[1-9])", look); // risen
    }

    [Fact]
    public void EnemiesAtTheWallHurtIt()
    {
        Field.Start(true, "TrueGameState=5", "CurrentGameState=5");
        Field.Put("enemy01", 2, -6.2f);
        GameRun.Run("wait 1"); // at the wall after 0.25 s; its attack clip hits at 0.5 s
        // A single melee hit from enemy01 leaves the wall at 29.
        Assert.Equal(29, Field.Wall);
        // Clearing the enemies first means the bullet counted next can only come from enemy02.
        EnemyManager.CleanEnemy();

        Field.Put("enemy02", 2, -0.9f);
        Assert.True(Field.Until(() => Object.FindObjectsOfType<EnemyBullet>().Length > 0, 2));
        // The bullet exists, but the wall has not changed until it lands.
        Assert.Equal(29, Field.Wall);
        Assert.True(Field.Until(() => Field.Wall == 28, 1.5f), "the ranged one's bullet hits the wall");
        EnemyManager.CleanEnemy();

        Enemy boom = Field.Put("enemy04", 2, -6.3f), near = Field.Put("enemy01", 1, -5f);
        GameRun.Run("wait 0.3");
        Assert.False(boom.gameObject.activeSelf);
        // The explosion takes 6 points off the wall, from 28 down to 22.
        Assert.Equal(22, Field.Wall);
        // The enemy in the next lane loses a tenth of the exploder's Max_HP, using integer
        // division: a Max_HP of 55 costs it 5.
        Assert.Equal(near.Max_HP - boom.Max_HP / 10, near.HP);
        Assert.Contains("effect boom_eff", Field.Look());
    }

    [Fact]
    public void SplitBossAndInvisibleEnemiesDoTheirPart()
    {
        Field.Start(true, "TrueGameState=5", "CurrentGameState=5");
        // Each enemy gets its own lane, and the ghost starts farther out at x 11.
        Enemy ghost = Field.Put("enemy07", 0, 11), boss = Field.Put("enemy05", 1, 8), plain = Field.Put("enemy01", 3, 8), split = Field.Put("enemy08", 4, 6);
        SpriteRenderer ghost_sprite = ghost.transform.Find("model").GetComponent<SpriteRenderer>();
        GameRun.Run("wait 3.6"); // fades after 1.5 s of walking, over 2 s
        Assert.Equal(0, ghost_sprite.color.a);
        Assert.False(ghost.Bottom.gameObject.activeSelf);

        float boss_x = boss.transform.position.x, plain_x = plain.transform.position.x;
        // One arrow hit on each of the three enemies.
        foreach (Enemy e in new[] { ghost, boss, plain })
            EnemyManager.HurtEnemy(e, Eu_SkillName.Arrow);
        GameRun.Run("wait 0.1");
        Assert.Equal(1, ghost_sprite.color.a);
        Assert.True(ghost.Bottom.gameObject.activeSelf);
        // The boss keeps walking toward lower x, while the plain enemy is knocked back toward
        // higher x.
        Assert.True(boss.transform.position.x < boss_x, "a boss is not pushed back");
        Assert.True(plain.transform.position.x > plain_x);

        // Dealing damage equal to its HP kills the splitting enemy. OrderDescending lists the
        // halves' y values as -2.5, then -3.5.
        split.GetDamage(split.HP);
        Assert.Equal(new[] { -2.5f, -3.5f }, Field.Enemies.Where(e => e.name == "enemy08_1").Select(e => e.transform.position.y).OrderDescending());
    }

    [Fact]
    public void LosingEndsTheStageWithoutCoins()
    {
        GameRun.Start("PalyerCoin=100", "TrueGameState=5", "CurrentGameState=5");
        // Spawning is left on for 6 s so that real enemies are on the field when the stage is
        // lost.
        GameRun.Run(Field.Play, "wait 6");
        Assert.NotEmpty(Field.Enemies);
        int coins = Field.Coins;
        // Damage equal to the wall's full configured HP.
        Wall.Instance.WallGetDamage(ConfigManager.Instance.GetWallHP());
        GameRun.Run("wait 3");
        string look = Field.Look();
        Assert.Empty(Field.Enemies);
        Assert.Contains("StateFinalView/ShowPart/Fail", look);
        Assert.DoesNotContain("ShowPart/Win", look);
        Assert.DoesNotContain("CoinCount", look);
        Assert.DoesNotContain("PassReward", look);
        // The coin count saved before the loss is unchanged.
        Assert.Equal(coins, Field.Coins);

        GameRun.Run("click StateFinalView/ShowPart/NextButton", "wait 1");
        Wall.Instance.WallGetDamage(1); // an enemy bullet still flying: the stage is lost once
        look = Field.Look();
        // The menu label shows the saved stage plus one: a saved 5 reads 关卡:6.
        Assert.Contains("关卡:6", look);
        Assert.DoesNotContain("StateFinalView", look);
        Assert.Equal(5, GameRun.Saved("CurrentGameState"));
    }
}

// A stage played to a win (arrows that kill at once): the result view, then the menu.
public class WonStage
{
    /// <summary>
    /// Result holds the result view's look text, and Menu holds the look text after Next is
    /// clicked.
    /// </summary>
    public readonly string Result, Menu;
    public readonly int Kills, Coins, StateCoin, EnemyCoin;
    public readonly float Share;

    public WonStage()
    {
        GameRun.Start("PalyerCoin=0", "TrueGameState=1", "CurrentGameState=1", "ArrowLevel=60");
        GameRun.Run(Field.Play);
        // Read after Play; the win test treats every enemy of this stage's spawn count as killed.
        Kills = ConfigManager.Instance.GetMonsterSpawnNumber();
        Wall.Instance.WallGetDamage(3); // as an enemy would: the win pays 90 % or less
        // Waits up to 70 s for the result view.
        Field.Until(() => ViewManager.IsViewOpen(Eu_ViewName.StateFinalView), 70);
        Result = Field.Look();
        // The wall share is taken once the stage is over, and the bonus is computed from it.
        Share = Wall.Instance.GetWallHPPercent();
        Coins = Field.Coins;
        StateCoin = ConfigManager.Instance.StateCoin;
        EnemyCoin = ConfigManager.Instance.EnemyCoin;
        Menu = GameRun.Run("click StateFinalView/ShowPart/NextButton", "wait 1", "look");
    }
}

/// <summary>
/// xUnit builds one WonStage and passes it to both tests in this class.
/// </summary>
public class WinTests(WonStage won) : IClassFixture<WonStage>
{
    [Fact]
    public void WinningPaysByTheWallAndOpensTheNextStage()
    {
        // The bonus is truncated: a StateCoin of 50 with a share of 0.9 gives 45.
        int bonus = (int)(won.StateCoin * won.Share);
        Assert.True(won.Share < 1);
        Assert.Contains("StateFinalView/ShowPart/Win", won.Result);
        Assert.Contains($"CoinCount/StateCoin: \"{won.StateCoin}  x\"", won.Result);
        // The percentage is truncated as well: a share of 0.9 shows 90%.
        Assert.Contains($"CoinCount/WallHP: \"{(int)(won.Share * 100)}% =\"", won.Result);
        Assert.Contains($"PassRewardText: \"{bonus}\"", won.Result);
        // The run started at 0 coins, so the total is kill pay plus the bonus.
        Assert.Equal(won.Kills * won.EnemyCoin + bonus, won.Coins);
        Assert.Equal(2, GameRun.Saved("CurrentGameState"));
        Assert.Equal(2, GameRun.Saved("TrueGameState"));
        Assert.Contains("关卡:3", won.Menu);
        Assert.DoesNotContain("StateFinalView", won.Menu);
    }

    [Fact]
    public void ProgressStaysForTheNextRun()
    {
        // Restart reloads the game from its save, so the label and coin count come from the stored
        // values.
        GameRun.Restart();
        string look = Field.Look();
        Assert.Contains("关卡:3", look);
        Assert.Contains($"TopBar/Coin: \"{won.Coins}\"", look);
    }
}
