/*
 * Clicks named buttons and moves sliders through Play, checking active panels, saved volumes,
 * mixer levels and the click sound. G.data holds the loaded settings and G.ui.game the current
 * game screen. A restart is told apart from a resume by G.ui.game becoming a new object.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class UITests
{
    [Fact]
    public void BootLoadsDefaultsAndReachesTheGameScene()
    {
        Assert.Contains("No save file found", Play.Start());
        Assert.Equal(1f, G.data.musicValueNormalize);
        // A music volume of 1 sets the Music mixer level to 0.
        Assert.Equal(0f, Play.Mixer("Music"));
        Assert.True(Play.Active("HUD"));
        Assert.False(Play.Active("PausePanel"));
        Assert.False(Play.Active("LosePanel"));
        Assert.False(Play.Active("WinPanel"));
    }

    [Fact]
    public void MenuStartsTheGameAndOpensSettingsWithSavedVolumes()
    {
        Play.Start(saveJson: "{\"MusicValueNormalize\": 0.3, \"SFXValueNormalize\": 0.6}");
        Play.Run("click PauseButton", "click PauseHomeButton", "wait 0");
        Assert.True(Play.Active("MenuPanel"));
        Assert.False(Play.Active("SettingsPanel"));
        // Pause followed by Home goes to the menu, where the HUD does not exist at all.
        Assert.Equal("HUD not found", Play.Show("HUD"));

        Play.Run("click SettingsButton");
        Assert.Contains("value=0.30", Play.Show("MusicSlider"));
        Assert.Contains("value=0.60", Play.Show("SFXSlider"));

        Play.Run("click StartButton", "wait 0");
        Assert.True(Play.Active("HUD"));
        Assert.Equal("MenuPanel not found", Play.Show("MenuPanel"));
    }

    [Fact]
    public void SettingsSetTheMixerAndLastToTheNextStart()
    {
        Play.Start();
        Play.Run("click PauseButton", "click PauseHomeButton", "wait 0", "click SettingsButton", "slide MusicSlider 0.1", "slide SFXSlider 0");
        // A slider value of 0.1 gives -20 and 1 gives 0, as twenty times the base-10 logarithm
        // would; 0 gives -80 rather than negative infinity.
        Assert.Equal(-20f, Play.Mixer("Music"), 3);
        Assert.Equal(-80f, Play.Mixer("SFX"));
        Assert.Contains("\"MusicValueNormalize\": 0.1", File.ReadAllText(Play.SavePath));

        Play.Run("click BackButton");
        Assert.False(Play.Active("SettingsPanel"));

        // keepSave reuses the folder, so the new start reads 0.1 and sets the mixer from it before
        // any slider moves.
        Play.Start(keepSave: true);
        Assert.Equal(0.1f, G.data.musicValueNormalize);
        Assert.Equal(-20f, Play.Mixer("Music"), 3);
    }

    [Fact]
    public void PausePanelResumesRestartsAndGoesHome()
    {
        Play.Start();
        var game = G.ui.game;
        Play.Run("click PauseButton");
        Assert.True(Play.Active("PausePanel"));
        Play.Run("click ResumeButton");
        Assert.False(Play.Active("PausePanel"));

        Play.Run("click PauseButton", "click PauseRestartButton", "wait 0");
        Assert.NotSame(game, G.ui.game);
        Assert.False(Play.Active("PausePanel"));

        Play.Run("click PauseButton", "click PauseHomeButton", "wait 0");
        Assert.True(Play.Active("MenuPanel"));
    }

    [Theory]
    [InlineData("Lose")]
    [InlineData("Win")]
    public void LoseAndWinPanelsRestartAndGoHome(string panel)
    {
        Play.Start();
        var game = G.ui.game;
        (panel == "Lose" ? game.losePanel : game.winPanel).Show();
        Play.Run($"click {panel}RestartButton", "wait 0");
        Assert.NotSame(game, G.ui.game);
        Assert.False(Play.Active(panel + "Panel"));

        (panel == "Lose" ? G.ui.game.losePanel : G.ui.game.winPanel).Show();
        Play.Run($"click {panel}HomeButton", "wait 0");
        Assert.True(Play.Active("MenuPanel"));
    }

    [Fact]
    public void EveryButtonPlaysTheClickSound()
    {
        Play.Start();
        var clicks = new[]
        {
            "PauseButton", "ResumeButton", "PauseButton", "PauseRestartButton", "PauseButton", "PauseHomeButton",
            "SettingsButton", "BackButton", "StartButton",
        };
        string output = "";
        foreach (var button in clicks)
        {
            output += Play.Run("click " + button, "wait 0");
        }
        foreach (var button in new[] { "LoseRestartButton", "LoseHomeButton", "StartButton", "WinRestartButton", "WinHomeButton" })
        {
            // Both panels are shown before each click so the named button is there to click.
            // G.ui.game is read with ?. because the menu comes in between.
            G.ui.game?.losePanel.Show();
            G.ui.game?.winPanel.Show();
            output += Play.Run("click " + button, "wait 0");
        }
        // Nine clicks in the first list and five in the second make fourteen ButtonClick sounds.
        Assert.Equal(clicks.Length + 5, Regex.Matches(output, @"\[sound\] ButtonClick").Count);
    }
}
