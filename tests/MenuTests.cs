// The menu, its screens, the settings and the stats.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartUp_KeepsOneControllerPlaysEachLevelsMusicAndSavesTheSettings()
    {
        // The first frame already plays the menu music at the saved volume, 1.00 by default, and
        // the settings file has been written into the test's own folder.
        Assert.Contains("music MenuMusic volume 1.00", Run("wait 0.02"));
        Assert.True(File.Exists(@"Data\Settings.xml"));
        Assert.Equal((1024, 768), (Screen.width, Screen.height));
        // The controller from the menu must still be the same instance once Play has loaded the
        // round, where the game music plays at 0.80, and only one object may carry it.
        MainGameControllerScript first = MainGameControllerScript.Instance;
        Assert.Contains("music GameMusic volume 0.80", Play());
        Assert.Same(first, MainGameControllerScript.Instance);
        Assert.Single(Host.Objects, o => o.GetComponent<MainGameControllerScript>() != null);
        // The volume is changed only in memory, so hearing 0.50 after the restart shows that
        // quitting saved it.
        MainGameControllerScript.gameSettings.musicVolumen = 0.5f;
        Restart();
        Assert.Contains("music MenuMusic volume 0.50", Run("wait 0.02"));
    }

    [Fact]
    public void MenuItem_HighlightsPulsesLoadsItsLevelAndQuits()
    {
        // Hovering the screen centre for 0.2 s plays the select sound and shows the Settings item
        // red with an x scale above 1.
        string hover = Run("wait 0.02", "mouse 512 384", "wait 0.2", "show");
        Assert.Contains("sound MenuSelect volume 1.00", hover);
        Assert.Matches(@"Settings at \(0, 0, 0\) scale \(1\.\d+, 1, 1\) colour RGBA\(1\.000, 0\.000, 0\.000", hover);
        // Clicking that item loads level 3, Escape returns to level 0, and the item at y 256
        // quits, after which the host stops running.
        Assert.Contains("level 3", Click(512, 384));
        Assert.Contains("level 0", Run("key Escape", "wait 0.02"));
        Assert.Contains("quit", Run("wait 0.02") + Click(512, 256));
        Assert.False(Host.Running);
    }

    [Fact]
    public void MenuBackground_SpawnsEachSpawnRateAndRemovesAfterLifeTime()
    {
        // After 1.1 s there is one decoration; two seconds later there are three, and one second
        // after that the first has been removed.
        Run("wait 1.1");
        GameObject first = Host.Objects.Single(o => o.name.EndsWith("Decoration(Clone)"));
        Run("wait 2");
        Assert.Equal(3, Host.Objects.Count(o => o.name.EndsWith("Decoration(Clone)")));
        Run("wait 1");
        Assert.True(first == null);
    }

    [Fact]
    public void About_OpensTheStudioPage() =>
        Assert.Contains("url http://studio.example/Blog/cellvivor/", Run("wait 0.02") + Click(832, 96));

    [Fact]
    public void Watermark_IsStretchedOverTheScreen() =>
        Assert.Contains("texture (0, 0, 1024, 768) Watermark StretchToFill", Run("wait 0.02", "show"));

    [Fact]
    public void Instructions_ShowTheTextARowPerEntryAndTheMouseHelp()
    {
        string shown = Run("wait 0.02") + Click(512, 448) + Run("wait 0.02", "show");
        Assert.Contains("box (210, 105, 610, 495)", shown);
        Assert.Contains("label (226, 110, 545, 30) Game Instructions:", shown);
        Assert.Contains("The objective of the game is to survive", shown);
        Assert.Contains("texture (246, 350, 32, 32) FoodIcon ScaleToFit", shown);
        Assert.Contains("label (301, 350, 400, 32) Food: gives energy and points", shown);
        Assert.Contains("Right click to split cell when energy is above 2.0", shown);
    }

    [Fact]
    public void Settings_SlidersToggleAndDifficultyTakeEffectAndPersist()
    {
        // The press lands at x 600, halfway along the slider's span from 475 to 725, so it reads
        // 0.50, and the controller's audio volume follows.
        string moved = Run("wait 0.5") + Click(512, 384) + Run("mouse 600 428", "press 0", "wait 0.1", "release 0", "wait 0.02", "show");
        Assert.Contains("slider (475, 330, 250, 20) 0.50", moved);
        Assert.Contains("sound Effect volume 1.00", moved);
        Assert.Equal(0.5f, MainGameControllerScript.Instance.audio.volume, 3);
        Click(485, 378);
        Assert.True(Screen.fullScreen);
        // The toolbar spans x 475 to 725 in three buttons of about 83 px each, so x 700 falls in
        // the third, Hard; the restart then shows that both choices were saved.
        Assert.Contains("toolbar (475, 415, 250, 30) Easy Normal [Hard]", Click(700, 338) + Run("show"));
        Restart();
        Assert.Equal(MainGameControllerScript.Difficulty.Hard, MainGameControllerScript.gameSettings.selectedDifficulty);
        Assert.Equal(0.5f, MainGameControllerScript.gameSettings.musicVolumen, 3);
    }

    [Fact]
    public void Stats_ShowTheSelectedDifficultyAndSwitchOnTheToolbar()
    {
        Run("wait 0.02");
        // The game is added before the stats screen opens and is counted under Normal, the
        // default; Easy still shows a highscore of 0, as each difficulty keeps its own sums.
        StatsScript.AddGameStats(new OneGameStatsScript { Score = 120, GameTime = 12.5f, FoodEaten = 3, VirusesKilled = 1, CellCount = 2 });
        string normal = Click(512, 320) + Run("wait 0.02", "show");
        Assert.Contains("All Time Sums for Normal", normal);
        Assert.Matches(@"Highscore\s+:\s+120\s", normal);
        string easy = Click(378, 223) + Run("wait 0.02", "show");
        Assert.Contains("All Time Sums for Easy", easy);
        Assert.Matches(@"Highscore\s+:\s+0\s", easy);
    }

    [Fact]
    public void LayoutHelpers_TakePercentagesOfTheScreen()
    {
        Run("wait 0.02");
        // On a 1024 by 768 screen, 10% gives 102.4 and 76.8 and 50% gives 512 by 384; the centred
        // form puts x at (1024 - 512) / 2 = 256.
        Assert.Equal("(102.4, 76.8, 512, 384)", MainGameControllerScript.PercentRect(10, 10, 50, 50).ToString());
        Assert.Equal("(256, 76.8, 512, 384)", MainGameControllerScript.PercentRectCenteret(10, 50, 50).ToString());
    }

    [Fact]
    public void Stats_HighscoreAndLongestOnlyRiseTotalsAddAndAveragesMoveByATenth()
    {
        Run("wait 0.02");
        // Highscore and longest game keep the maxima, 100 and 50; time 50 + 20 = 70, food 4 + 1 =
        // 5, viruses 2 and cells 3 + 1 = 4 are sums.
        StatsScript.AddGameStats(new OneGameStatsScript { Score = 100, GameTime = 50, FoodEaten = 4, VirusesKilled = 2, CellCount = 3 });
        StatsScript.AddGameStats(new OneGameStatsScript { Score = 40, GameTime = 20, FoodEaten = 1, VirusesKilled = 0, CellCount = 1 });
        StatsScript stats = StatsScript.DeSerialize();
        Assert.Equal((100, 50f, 70f, 2, 5, 2, 4),
            (stats.Highscore, stats.LongestGame, stats.TotalTimePlayed, stats.GamesPlayed, stats.FoodEaten, stats.VirusesKilled, stats.CellCount));
        // Each average moves a tenth of the way toward the new game, from 0: survival 50 / 10 = 5,
        // then 5 + (20 - 5) / 10 = 6.5; food 0.4, then 0.4 + 0.6 / 10 = 0.46.
        Assert.Equal(6.5f, stats.Avg10Survivaltime, 3);
        Assert.Equal(0.46f, stats.Avg10FoodEaten, 3);
        // With two games the survival average reads N/A; after eight more, ten in all, it is
        // printed with two decimals.
        Assert.Matches(@"Survivaltime\s+:\s+N/A", stats.ToString());
        for (int i = 0; i < 8; i++)
        {
            StatsScript.AddGameStats(new OneGameStatsScript { GameTime = 20 });
        }
        Assert.Matches(@"Survivaltime\s+:\s+\d+\.\d\d", StatsScript.DeSerialize().ToString());
    }

    [Fact]
    public void MissingSettingsAndStatsFiles_AreFirstWrittenWithDefaults()
    {
        // Reading a deleted settings file writes a new one with volumes of 1 and Normal
        // difficulty; reading Easy stats the first time likewise creates Easy.xml with no games.
        File.Delete(@"Data\Settings.xml");
        GameSettingsScript settings = GameSettingsScript.DeSerialize();
        Assert.True(File.Exists(@"Data\Settings.xml"));
        Assert.Equal((1f, 1f, MainGameControllerScript.Difficulty.Normal), (settings.musicVolumen, settings.effectVolumen, settings.selectedDifficulty));
        Assert.Equal(0, StatsScript.DeSerialize(MainGameControllerScript.Difficulty.Easy).GamesPlayed);
        Assert.True(File.Exists(@"Data\Easy.xml"));
    }
}
