// The settings view (pause, sliders, difficulty, credits, return, menu) and the speed buttons.
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// Each fact opens views by clicks and reads Time.timeScale or the save to check pausing, speed and
/// settings.
/// </summary>
public class SettingsTests
{
    /// <summary>
    /// C prefixes the settings view's main controls; Play is the menu's play button.
    /// </summary>
    const string C = "CfgView/ShowPart/NormalPart/";
    const string Play = "MenuView/ShowPart/MainPart/PlayButton";

    [Fact]
    public void SettingsOverTheMenuPauseAndReturnResumes()
    {
        Start();
        string look = Run("click TopBar/CfgButton", "look");
        // Opening settings pauses the game by setting the time scale to 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains(C + "ReturnButton", look);
        // Over the menu the settings view offers Return but not Menu.
        Assert.DoesNotContain(C + "MenuButton", look);
        Assert.DoesNotContain(Play, look);
        look = Run("click " + C + "CreditButton", "look");
        Assert.Contains("CfgView/ShowPart/CreditPart/CreditTittle: \"制作组\"", look);
        // The credits part replaces the normal part until its own return button is clicked.
        Assert.DoesNotContain(C + "ReturnButton", look);
        Assert.Contains(C + "ReturnButton", Run("click CfgView/ShowPart/CreditPart/CreditReturnButton", "look"));
        look = Run("click " + C + "ReturnButton", "look");
        // Return restores the time scale to 1 and removes the settings view.
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains(Play, look);
        Assert.DoesNotContain("CfgView", look);
    }

    [Fact]
    public void SlidersAndDifficultyAreSaved()
    {
        Start("TrueGameState=10", "CurrentGameState=10");
        Run("click TopBar/CfgButton", "slide " + C + "MusicSlider 0.5", "slide " + C + "SoundSlider 0.25");
        // The sliders' 0 to 1 values are saved as percents: 0.5 becomes 50 and 0.25 becomes 25.
        Assert.Equal(50, Saved("MusicVolume"));
        Assert.Equal(25, Saved("SoundEffVolume"));
        Assert.Equal(33, ConfigManager.Instance.GetMonsterSpawnNumber()); // easy: 25 + 0.8 * 10
        Run("click " + C + "Normal");
        // Normal is saved as difficulty 1 and raises the spawn count at stage 10 from 33 to 37.
        Assert.Equal(1, Saved("Difficulty"));
        Assert.Equal(37, ConfigManager.Instance.GetMonsterSpawnNumber()); // normal: 27 + 1 * 10
        Run("click " + C + "Easy");
        Assert.Equal(0, Saved("Difficulty"));
    }

    [Fact]
    public void MenuButtonInAStageQuitsToTheMenu()
    {
        Start("TrueGameState=1", "CurrentGameState=1");
        // Eight seconds into stage 1, enemies are on the field.
        Run("click " + Play, "wait 8");
        Assert.False(EnemyManager.IsAllEnemyDie);
        string look = Run("click TopBar/CfgButton", "click " + C + "MenuButton", "look");
        // The menu button removes every enemy: no look line starts with "enemy".
        Assert.True(EnemyManager.IsAllEnemyDie);
        Assert.DoesNotMatch("(?m)^enemy ", look);
        Assert.Contains(Play, look);
        // Leaving through the paused settings view leaves the time scale at 1.
        Assert.Equal(1f, Time.timeScale);
        Run("wait 5");
        Assert.True(EnemyManager.IsAllEnemyDie); // spawning stopped
    }

    [Fact]
    public void SpeedButtonsSetTheGameSpeed()
    {
        Start();
        Run("click TopBar/Speed/Speed2");
        // Each speed button sets the time scale to its number.
        Assert.Equal(2f, Time.timeScale);
        Run("click TopBar/Speed/Speed1");
        Assert.Equal(1f, Time.timeScale);
    }
}
