// The start opens the menu; stage choice, upgrades, pages, locks, equipping, language, shop.
using Xunit;
using static GameRun;

/// <summary>
/// Each fact starts the game on a save written by hand and drives it with typed commands. It then
/// matches lines of the look output, each shaped as a path followed by what that element shows.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// M is the main menu prefix; Item and Grid get a 1-based index appended, so Item + 3 names the
    /// third upgrade item.
    /// </summary>
    const string M = "MenuView/ShowPart/MainPart/";
    const string Item = M + "ItemGroup/Item";
    const string Grid = M + "GridGroup/Grid";

    [Fact]
    public void FirstRunOpensTheMenu()
    {
        Start();
        string look = Run("look");
        // The shown stage is CurrentGameState + 1: an empty save has stage 0 and shows 关卡:1 in the
        // default language.
        Assert.Contains(M + "StateText: \"关卡:1\"", look);
        Assert.Contains(Grid + "1/Icon: [icon FastShoot]", look);
        Assert.Contains(Grid + "2/Icon: [icon RockSpine]", look);
        // With an empty save only grids 1 and 2 are open, so grid 3 shows its lock.
        Assert.Contains(Grid + "3/Lock: [lock]", look);
        string[] skills = { "Arrow", "Fire", "Laser", "FastShoot", "Tracer", "ShuRiKen" };
        for (int i = 0; i < skills.Length; i++)
            Assert.Contains(Item + (i + 1) + "/Icon: [icon " + skills[i] + "]", look);
        for (int i = 1; i <= 3; i++)
            Assert.Matches(M + "PrevueItemGroup/Prevue" + i + @"/EnemyImage: \[enemy [123]\]", look);
        Assert.Contains("TopBar/Coin: \"0\"", look);
    }

    [Fact]
    public void ASecondRunShowsWhatTheFirstChanged()
    {
        Start("TrueGameState=3", "CurrentGameState=3");
        // Stage 3 moved left becomes stage 2, and the English language is chosen; Restart then
        // reads both back from the same save file.
        Run("click " + M + "LeftButton", "click " + M + "FlagButton", "click " + M + "LanguageOption/Language2");
        Restart();
        // Stage 2 shows as Stage:3 and in English, so both the choice and the language outlived
        // the restart.
        Assert.Contains(M + "StateText: \"Stage:3\"", Run("look"));
    }

    [Fact]
    public void StageChoiceStaysWithinTheLastFiveStages()
    {
        Start("TrueGameState=7", "CurrentGameState=7");
        // At the true stage there is nothing further right, so no RightButton is shown.
        Assert.DoesNotContain(M + "RightButton", Run("look"));
        string look = Run("click " + M + "LeftButton", "click " + M + "LeftButton", "look");
        // Two clicks left take stage 7 to 5, shown as 关卡:6.
        Assert.Contains(M + "StateText: \"关卡:6\"", look);
        Assert.Contains("Prevue1/EnemyImage: [enemy 6]", look); // stage index 5 brings enemy 6
        Assert.Contains(M + "RightButton", look);
        look = Run("click " + M + "LeftButton", "look");
        Assert.Contains(M + "StateText: \"关卡:5\"", look);
        Assert.DoesNotContain("[enemy 6]", look);
        look = Run("click " + M + "LeftButton", "click " + M + "LeftButton", "look");
        Assert.Contains(M + "StateText: \"关卡:3\"", look);
        // The LeftButton is gone at stage 2, which is 7 - 5, so stages 2 to 7 can be chosen.
        Assert.DoesNotContain(M + "LeftButton", look);
        Assert.Equal(2, Saved("CurrentGameState"));
    }

    [Fact]
    public void UpgradePaysTheCostAndRaisesTheLevel()
    {
        Start("PalyerCoin=5000");
        string look = Run("click " + Item + "1/UpgradeButton", "look");
        // From level 1 the first upgrade costs 100, taking 5000 coins to 4900; the next price
        // shown is 400.
        Assert.Equal(2, Saved("ArrowLevel"));
        Assert.Equal(4900, Saved("PalyerCoin"));
        Assert.Contains(Item + "1/Level: \"Lv.2\"", look);
        Assert.Contains(Item + "1/UpgradeButton/Cost: \"400\"", look);
        Assert.Contains("TopBar/Coin: \"4900\"", look);
        // After the upgrade the first info line no longer shows the +0% of level 1.
        Assert.DoesNotContain(Item + "1/Info1: \"普通攻击伤害 +0%\"", look);
    }

    [Theory]
    [InlineData("PalyerCoin=99", "Page1", 1, "100")] // too few coins
    [InlineData("PalyerCoin=99999|TrueGameState=60|ArcaneWallLevel=20", "Page2", 5, "MAX")] // at its cap
    public void UpgradeRefusedChangesNothing(string lines, string page, int item, string cost)
    {
        // InlineData carries one string, so the save lines are packed with '|' and split apart
        // here.
        Start(lines.Split('|'));
        Run("click " + M + page);
        // This snapshot of every save value must match after the refused click.
        string save = SavedAll();
        string look = Run("click " + Item + item + "/UpgradeButton", "look");
        Assert.Equal(save, SavedAll());
        // A refused upgrade leaves the button switched off, with the price or MAX shown on it.
        Assert.Contains(Item + item + "/UpgradeButton: [button upgrade] [button off]", look);
        Assert.Contains(Item + item + "/UpgradeButton/Cost: \"" + cost + "\"", look);
    }

    [Fact]
    public void PageTogglesSwitchTheUpgradeList()
    {
        Start();
        string look = Run("click " + M + "Page2", "look");
        string[] skills = { "RockSpine", "ForceSweep", "BladeStome", "SlowDown", "ArcaneWall" };
        for (int i = 0; i < skills.Length; i++)
            Assert.Contains(Item + (i + 1) + "/Icon: [icon " + skills[i] + "]", look);
        // Page2 lists five skills, so no sixth item is shown.
        Assert.DoesNotContain(Item + "6", look);
        look = Run("click " + M + "Page1", "look");
        Assert.Contains(Item + "1/Icon: [icon Arrow]", look);
        Assert.Contains(Item + "6/Icon: [icon ShuRiKen]", look);
    }

    [Fact]
    public void ALockedSkillShowsLocked()
    {
        Start("TrueGameState=10", "CurrentGameState=10"); // unlocks FastShoot, RockSpine, Laser
        string look = Run("look");
        Assert.Contains(Item + "2/Lock: [lock]", look); // Fire
        // A locked item shows no upgrade button at all.
        Assert.DoesNotContain(Item + "2/UpgradeButton", look);
        Assert.DoesNotContain(Item + "3/Lock", look); // Laser
        Assert.Contains(Item + "3/UpgradeButton", look);
        Assert.DoesNotContain(Item + "1/Lock", look); // Arrow, always open
    }

    [Fact]
    public void DragEquipsASkillOnAnOpenGridOnly()
    {
        Start("TrueGameState=25", "CurrentGameState=25"); // three grids; Laser unlocked
        string save = SavedAll();
        // Dropping on the play button instead of a grid saves nothing.
        Run("press " + Item + "3/Icon", "over " + M + "PlayButton", "up");
        Assert.Equal(save, SavedAll());
        // Look is taken while still held over grid 4, to catch the highlight before the release.
        string look = Run("press " + Item + "3/Icon", "over " + Grid + "4", "look", "up");
        Assert.Contains(Grid + "4/HightLight", look); // over the locked grid
        // Releasing over the locked grid 4 leaves the save unchanged.
        Assert.Equal(save, SavedAll());
        look = Run("press " + Item + "3/Icon", "over " + Grid + "3", "up", "look");
        // The equip slot stores the skill's enum value.
        Assert.Equal((int)Eu_SkillName.Laser, Saved("EquipSkill3"));
        Assert.Contains(Grid + "3/Icon: [icon Laser]", look);
        Assert.Contains(Item + "3/Equipped", look);
        Assert.DoesNotContain(Grid + "4/Icon", look);
    }

    [Fact]
    public void AStageThatUnlocksASkillEquipsItInSlotOne()
    {
        // The save puts skill 3 in slot 1. At true stage 20 the new skill is 7, per RulesTests,
        // and it takes slot 1 with a new mark.
        Start("TrueGameState=20", "CurrentGameState=20", "EquipSkill1=3");
        string look = Run("look");
        Assert.Equal((int)Eu_SkillName.ForceSweep, Saved("EquipSkill1"));
        Assert.Contains(Grid + "1/Icon: [icon ForceSweep]", look);
        Assert.Contains(Grid + "1/New: [new mark]", look);
    }

    [Fact]
    public void LanguageSwitchesFlagStageTextAndLabels()
    {
        Start();
        string look = Run("click " + M + "FlagButton", "look");
        // The flag button opens the language options.
        Assert.Contains(M + "LanguageOption/Language2", look);
        look = Run("click " + M + "LanguageOption/Language2", "look");
        Assert.Equal(2, Saved("Language"));
        Assert.Contains(M + "FlagButton: [flag 2 English]", look);
        Assert.Contains(M + "StateText: \"Stage:1\"", look);
        Assert.Contains(Item + "1/Info1: \"NormalAttackDamage +0%\"", look);
        // Picking a language closes the options again.
        Assert.DoesNotContain(M + "LanguageOption", look);
        // The shop view's text follows the new language too.
        Assert.Contains("ShopView/RemoveAdText: \"Remove AD\"", Run("click " + M + "ShopButton", "look"));
    }

    [Fact]
    public void ShopPanelOpensClosesAndHidesWithNoAd()
    {
        Start();
        string look = Run("click " + M + "ShopButton", "look");
        Assert.Contains("MenuView/ShowPart/ShopView/NopeButton", look);
        // The open shop hides the main part, play button included.
        Assert.DoesNotContain(M + "PlayButton", look);
        look = Run("click MenuView/ShowPart/ShopView/NopeButton", "look");
        Assert.Contains(M + "PlayButton", look);
        Assert.DoesNotContain("ShopView", look);
        // Start again deletes the previous save file, so this run sees only NOAD=1, and the shop
        // button is hidden.
        Start("NOAD=1");
        Assert.DoesNotContain(M + "ShopButton", Run("look"));
    }
}
