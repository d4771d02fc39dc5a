// The tutorial stage, played on a fresh save as a new player would.
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// True while the UI canvas has a child named Finger.
    /// </summary>
    static bool Finger => GameLoader.Instance.UICanvas.transform.Find("Finger") != null;

    // Taps the finger until it lets go: it takes taps only after its first gesture.
    static bool TapFinger(float seconds) => Field.Until(() => !Finger || GameRun.Run("click Finger") == "" && !Finger, seconds);

    [Fact]
    public void TutorialTeachesFastShootThenRockSpineAndOpensStageTwo()
    {
        // Starting with no save values gives a fresh player.
        GameRun.Start();
        ConfigManager.Instance.CalculateCoin(25, 1); // enemies priced as an earlier stage of this run would: still none paid here
        GameRun.Run(Field.Play);
        Assert.True(Field.Until(() => Finger, 20), "the finger shows");
        string look = Field.Look();
        Assert.Contains("TopBar/Mask: [tutorial mask]", look);
        Assert.Contains("MainView/ShowPart/AppointMask", look);
        Assert.DoesNotContain("ImmediateMask", look);
        // During the first step, input is disabled and every enemy stands still.
        Assert.True(InputManager.Instance.Disable);
        Assert.All(Field.Enemies, e => Assert.Equal(0, e.MoveSpeed));
        GameRun.Run("click Finger");
        // A click that comes straight after the finger appears does not remove it.
        Assert.True(Finger, "not before its gesture is shown");

        Assert.True(TapFinger(3));
        look = GameRun.Run("click MainView/ShowPart/ImmediateSkillBar/FastShoot", "look");
        Assert.DoesNotContain("TopBar/Mask", look);
        Assert.False(InputManager.Instance.Disable);
        Assert.Contains("ImmediateSkillBar/FastShoot/Number: \"0\"", look);
        Assert.Contains("EnergyBar", look);
        // Using the skill ends the freeze, and the enemies start moving again.
        Assert.All(Field.Enemies, e => Assert.True(e.MoveSpeed > 0));

        Assert.True(Field.Until(() => Finger, 25), "the second finger shows");
        look = Field.Look();
        Assert.Contains("MainView/ShowPart/ImmediateMask", look);
        Assert.DoesNotContain("AppointMask", look);
        Assert.True(TapFinger(3), "the RockSpine finger takes a tap within 3 s");
        // Aims at the enemy with the lowest x.
        Vector3 p = Field.Enemies.OrderBy(e => e.transform.position.x).First().transform.position;
        // Drags the skill from its bar onto that point and releases it there.
        GameRun.Run("press MainView/ShowPart/AppointSkillBar/RockSpine", "move " + Field.At(p), "up");
        Assert.Contains("AppointSkillBar/RockSpine/Number: \"0\"", Field.Look());
        Assert.True(SkillRange.Instance.RockSpine.gameObject.activeSelf, "cast");
        // No coins have been paid yet, despite the CalculateCoin call.
        Assert.Equal(0, Field.Coins);

        Assert.True(Field.Until(() => ViewManager.IsViewOpen(Eu_ViewName.StateFinalView), 20), "the stage is won");
        // Coins equal only the win bonus.
        Assert.Equal((int)(ConfigManager.Instance.StateCoin * Wall.Instance.GetWallHPPercent()), Field.Coins);
        Assert.Equal(1, GameRun.Saved("CurrentGameState"));
        // The saved stage is 1, so the menu label reads 关卡:2.
        Assert.Contains("关卡:2", GameRun.Run("wait 0.5", "click StateFinalView/ShowPart/NextButton", "wait 1", "look"));
    }
}
