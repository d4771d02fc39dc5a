// Skills in a stage: the bars and drops, immediate skills, aimed skills.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Facts here start a field, cast skills through the bars or the Tower directly, and read hit
/// points, speeds and positions.
/// </summary>
public class SkillTests
{
    /// <summary>
    /// Bar is the immediate skill bar; Aim is the bar of skills aimed into the field.
    /// </summary>
    const string Bar = "MainView/ShowPart/ImmediateSkillBar/", Aim = "MainView/ShowPart/AppointSkillBar/";

    // Each aimed skill equipped: one use of each.
    static readonly string[] Aimed = { "TrueGameState=61", "CurrentGameState=61", "EquipSkill1=6", "EquipSkill2=7", "EquipSkill3=8", "EquipSkill4=9", "EquipSkill5=10" };

    // Press the bar item, hold it into the field at the point, release there.
    static void Cast(string skill, Vector3 point) => GameRun.Run("press " + Aim + skill, "move " + Field.At(point), "up");

    /// <summary>
    /// An enemy counts as marked when its model's green channel is exactly 0.5, which the aiming
    /// step expects of enemies under the range.
    /// </summary>
    static bool Red(Enemy e) => e.transform.Find("model").GetComponent<SpriteRenderer>().color.g == 0.5f;

    /// <summary>
    /// Any Bullet object in the scene means the tower is shooting.
    /// </summary>
    static bool Arrows => Object.FindObjectsOfType<Bullet>().Length > 0;

    [Fact]
    public void DroppedSkillIsPickedUpAndDropsVanishAtTheEnd()
    {
        Field.Start(false, "TrueGameState=5", "CurrentGameState=5");
        // The loop below needs the field running with at least one enemy, so this waits up to 3
        // seconds for one.
        Assert.True(Field.Until(() => Field.Enemies.Length > 0, 3));
        // a death drops a skill 4 times in 100 with none owned, 2 with one out
        for (int i = 0; i < 3000 && GameLoader.Instance.GetDropItemNumber() < 2; i++)
            GameLoader.Instance.DropItem(GameLoader.Instance.GetDropItemNumber() == 0 ? new Vector3(3, 1, 0) : new Vector3(-3, -2, 0));
        string look = Field.Look();
        // Each drop is one look line; the first drop lies at (3, 1).
        var drops = Regex.Matches(look, @"\nSkillItem: \[icon (\w+)\]");
        Assert.Equal(2, drops.Count);
        string skill = drops[0].Groups[1].Value;
        // The count of the dropped skill sits on the aimed bar or the immediate bar, chosen by its
        // fire type.
        string bar = (ConfigManager.Instance.GetSkillFireType(System.Enum.Parse<Eu_SkillName>(skill)) == Eu_SkillFireType.Appoint ? Aim : Bar) + skill;
        Assert.Contains(bar + "/Number: \"0\"", look);

        GameRun.Run("down 3 1", "up"); // where it dropped
        look = Field.Look();
        Assert.Contains(bar + "/Number: \"1\"", look);
        // Picking up the drop removes only that one; the drop at (-3, -2) stays.
        Assert.Single(Regex.Matches(look, @"\nSkillItem:"));
        // Full wall damage ends the stage, and a second later no drop is left.
        Wall.Instance.WallGetDamage(ConfigManager.Instance.GetWallHP());
        Assert.DoesNotContain("SkillItem", GameRun.Run("wait 1", "look"));
    }

    [Fact]
    public void ImmediateSkillFromTheBarRunsOnTheTowersEnergyOnce()
    {
        Field.Start(false, "TrueGameState=5", "CurrentGameState=5", "EquipSkill1=3");
        string look = Field.Look();
        Assert.Contains(Bar + "FastShoot/Number: \"1\"", look);
        // Only the equipped FastShoot starts with one use.
        Assert.Single(Regex.Matches(look, "Number: \"1\""));
        // The click waits until some enemy has come within x 10.
        Assert.True(Field.Until(() => Field.Enemies.Any(e => e.transform.position.x < 10), 5));

        look = GameRun.Run("click " + Bar + "FastShoot", "wait 0.5", "look");
        Assert.Contains(Bar + "FastShoot/Number: \"0\"", look);
        // After 0.5 of the 4 seconds, 0.875 of the energy is left, which matches 0.8 followed by a
        // digit.
        Assert.Matches(@"EnergyBar: slider 0\.8\d", look); // 4 s of rapid fire
        Assert.Contains("bullet fast_bullet", look);
        // The bar is gone within 4 seconds of waiting.
        Assert.True(Field.Until(() => !Field.Look().Contains("EnergyBar"), 4));
        GameRun.Run("wait 1.3"); // the last fast bullets' life
        Assert.True(Field.Until(() => Arrows, 3), "arrows again");
        // After the last fast bullets are gone, plain arrows return.
        Assert.Empty(Object.FindObjectsOfType<FastBullect>());

        look = GameRun.Run("click " + Bar + "FastShoot", "wait 0.5", "look"); // no use left
        Assert.DoesNotContain("EnergyBar", look);
        Assert.DoesNotContain("fast_bullet", look);
    }

    [Fact]
    public void EachImmediateSkillDoesItsOwnDamage()
    {
        Field.Start(true, "TrueGameState=5", "CurrentGameState=5");
        // The tower is set to shoot from the start of each run.
        Tower.Instance.ChangeShootState(true);
        foreach (Eu_SkillName skill in new[] { Eu_SkillName.Fire, Eu_SkillName.Laser, Eu_SkillName.FastShoot, Eu_SkillName.Tracer, Eu_SkillName.ShuRiKen })
        {
            // A fresh boss at x -3 serves for each skill.
            Enemy boss = Field.Put("enemy05", 2, -3);
            Assert.True(Tower.Instance.UseSkill(skill));
            GameRun.Run("wait 1.2");
            int lost = boss.Max_HP - boss.HP, hit = Field.Damage(skill);
            // The lost hit points must be a positive multiple of that skill's single hit.
            Assert.True(lost > 0 && lost % hit == 0, skill + ": lost " + lost + ", hits of " + hit);
            // Ending the stage and clearing the enemies, then waiting 3.1 seconds, keeps one
            // skill's hits out of the next count.
            Tower.Instance.StateEnd();
            EnemyManager.CleanEnemy();
            GameRun.Run("wait 3.1"); // its bullets fly out
        }
    }

    [Fact]
    public void AimingShowsTheRangeHoldsTheTowerAndRockSpineHitsThere()
    {
        Field.Start(true, Aimed);
        Tower.Instance.ChangeShootState(true);
        // Enemy a is the nearer one at x 3, and b is at x 9.
        Enemy a = Field.Put("enemy01", 2, 3), b = Field.Put("enemy01", 0, 9);
        GameRun.Run("wait 1");
        Assert.True(Arrows);

        GameRun.Run("press " + Aim + "RockSpine", "wait 1");
        // Pressing the bar item spends the use at once, before release.
        Assert.Contains(Aim + "RockSpine/Number: \"0\"", Field.Look());
        Assert.False(Arrows, "the tower holds while a skill is aimed");
        Assert.True(SkillRange.Instance.gameObject.activeSelf);
        // The circle's width is the diameter, so it is twice RockSpineRange.
        Assert.Equal(2 * EnemyManager.RockSpineRange, SkillRange.Instance.CircleRange.size.x);

        Vector3 point = a.transform.position;
        GameRun.Run("move " + Field.At(point));
        Assert.True(Red(a));
        // Only the enemy under the pointer is marked; b stays its normal colour.
        Assert.False(Red(b));
        int hp = a.HP, b_hp = b.HP;
        GameRun.Run("up");
        Assert.False(SkillRange.Instance.gameObject.activeSelf);
        // The rock lands at the release point, within 0.01.
        Assert.True(Vector3.Distance(point, SkillRange.Instance.RockSpine.transform.position) < 0.01f);
        GameRun.Run("wait 0.4"); // its clip's Hit at 0.3 s
        Assert.Equal(hp - Field.Damage(Eu_SkillName.RockSpine), a.HP);
        // B, outside the range, takes no damage.
        Assert.Equal(b_hp, b.HP);
        Assert.True(SkillRange.Instance.RockSpine.gameObject.activeSelf);
        GameRun.Run("wait 0.4"); // End at 0.75 s
        // The rock hides after its clip ends, and the tower resumes within 1 second.
        Assert.False(SkillRange.Instance.RockSpine.gameObject.activeSelf);
        Assert.True(Field.Until(() => Arrows, 1), "the tower shoots again");
    }

    [Fact]
    public void SlowDownSlowsWhileItLastsAndBladeStomeFollowsThePointer()
    {
        Field.Start(true, Aimed);
        Tower.Instance.ChangeShootState(true);
        Enemy a = Field.Put("enemy01", 2, 3), far = Field.Put("enemy01", 0, 10);
        Cast("SlowDown", a.transform.position);
        GameRun.Run("wait 0.2");
        Assert.Equal(1.2f * (2 - EnemyManager.SlowDownEffect), a.MoveSpeed, 3); // its own speed, slowed
        // The far enemy, outside the slow area, keeps its speed of 1.2.
        Assert.Equal(1.2f, far.MoveSpeed);

        Cast("BladeStome", a.transform.position);
        BladeStome blade = SkillRange.Instance.BladeStome;
        float x = blade.transform.position.x;
        // Holding the pointer down at (8, 2) for 1 second drags the blades more than 3 units
        // right.
        GameRun.Run("down 8 2", "wait 1", "up");
        Assert.True(blade.transform.position.x > x + 3, "it follows the held pointer");
        int lost = far.Max_HP - far.HP; // the arrows aim at the nearer one
        Assert.True(lost > 0 && lost % Field.Damage(Eu_SkillName.BladeStome) == 0, "the blades cut");
        GameRun.Run("wait 1");
        // The tower holds while the blades are out.
        Assert.False(Arrows, "the tower waits for the blades");

        Assert.True(Field.Until(() => !blade.gameObject.activeSelf, 5));
        // The slow area ends with the blades, and a's speed is back to 1.2.
        Assert.False(SkillRange.Instance.SlowDown.gameObject.activeSelf);
        Assert.Equal(1.2f, a.MoveSpeed);
        Assert.True(Field.Until(() => Arrows, 1), "the tower shoots again");
    }

    [Fact]
    public void ForceSweepFliesFromTheTowerAndArcaneWallPushesBack()
    {
        Field.Start(true, Aimed);
        Enemy on = Field.Put("enemy01", 1, 4), off = Field.Put("enemy01", 4, 4);
        Cast("ForceSweep", on.transform.position);
        Tower.Instance.ChangeShootState(false); // no arrows in the count
        // Exactly one ForceSweep exists, and it starts within 0.5 of the tower's x.
        Assert.True(Object.FindObjectsOfType<ForceSweep>().Single().transform.position.x < Tower.Instance.transform.position.x + 0.5f, "from the tower");
        GameRun.Run("wait 1.5"); // its life
        // The enemy on the cast lane takes exactly one hit; the one on lane 4 at the same x takes
        // none.
        Assert.Equal(on.Max_HP - Field.Damage(Eu_SkillName.ForceSweep), on.HP);
        Assert.Equal(off.Max_HP, off.HP);
        // The field is cleared before the wall check so the swept enemies play no part.
        EnemyManager.CleanEnemy();

        Enemy a = Field.Put("enemy01", 2, 2), boss = Field.Put("enemy05", 3, 2), b = Field.Put("enemy01", 0, 9);
        Cast("ArcaneWall", a.transform.position);
        GameRun.Run("wait 1.5");
        // The wall pushes both a and the boss past x 3, away from the tower.
        Assert.True(a.transform.position.x > 3, "pushed back");
        Assert.True(boss.transform.position.x > 3, "a boss too");
        // B at x 9, beyond the wall's reach, keeps walking toward the tower.
        Assert.True(b.transform.position.x < 9);
    }
}
