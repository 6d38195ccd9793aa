// A round: moving, eating, splitting, viruses, the cell's life and the game's end.
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    // Stops a drifting body where the cell is, so that they touch on the next frame.
    private static void HoldOn(Component body, Component cell)
    {
        body.rigidbody.velocity = Vector3.zero;
        body.transform.position = cell.transform.position;
    }

    /// <summary>
    /// Looked up by tag on each use, so it finds the round's controller once the level has loaded.
    /// </summary>
    private static ControllerScript Controller => GameObject.FindWithTag("GameController").GetComponent<ControllerScript>();

    [Fact]
    public void Round_TheHeldMouseLeadsTheCellToFoodAndTheScoreboardFollows()
    {
        Play();
        GameObject cell = GameObject.Find("Player");
        Run("press 0");
        // Aiming at a food every 0.1 s with the button held steers the cell until the first food
        // is eaten, giving up after 100 tries, 10 s of game time.
        for (int i = 0; i < 100 && Controller.foodHit == 0; i++)
        {
            Run(Aim(GameObject.FindWithTag("Food").transform.position), "wait 0.1");
        }
        Assert.NotEqual(0, cell.transform.position.magnitude);
        // After the release and 4 s the scoreboard shows Normal, one food and no virus kills, and
        // the energy display a value from 1.0 to 9.9.
        string shown = Run("release 0", "wait 4", "show");
        Assert.Matches(@"3dScoreboard .* text Difficulty\s+:Normal \| Points\s+:\s+\d+ \| Virus killed\s+:\s+0 \| Food Eaten\s+:\s+1 \|", shown);
        Assert.Matches(@"EnergyDisplay .* text [1-9]\.\d", shown);
        Assert.Contains("Virus", string.Join(" ", GameObject.FindGameObjectsWithTag("Virus").Select(v => v.name)));
    }

    [Fact]
    public void Cell_GainsFoodsEnergyAndPointsShowsItsLifeAndDiesAtItsEnd()
    {
        Play();
        Run("wait 2");
        PlayerScript cell = GameObject.Find("Player").GetComponent<PlayerScript>();
        FoodScript food = GameObject.FindWithTag("Food").GetComponent<FoodScript>();
        // The food is placed on the cell, so one frame eats it: the cell gets the food's energy,
        // and the points are that energy times the seconds since the round began, truncated, e.g.
        // 1.5 after 2.02 s gives 3.
        HoldOn(food, cell);
        string eaten = Run("wait 0.02", "show");
        Assert.Contains("sound FoodHit", eaten);
        Assert.Equal(food.energy, cell.Energy);
        Assert.Equal((int)(food.energy * (Time.time - Controller.gameSpawnTime)), ControllerScript.points);
        // The display floors the energy to one decimal, so 1.57 shows as 1.5.
        Assert.Contains("EnergyDisplay at (0, 0, -0.2) scale (1, 1, 1) colour RGBA(1.000, 1.000, 0.000, 1.000) materials EnergyDisplay text "
            + (Mathf.Floor(food.energy * 10) / 10).ToString("0.0"), eaten);
        Assert.Contains("CellSheet _MainTex (0, 0.375)", Run($"wait {cell.SpawnTime + 5.01f - Time.time}", "show"));
        // The cell still exists 9.9 s after it spawned and is gone, with the death sound, by 10.1
        // s.
        Run($"wait {cell.SpawnTime + 9.9f - Time.time}");
        Assert.True(cell != null);
        Assert.Contains("sound CellDeath", Run("wait 0.2"));
        Assert.True(cell == null);
    }

    [Fact]
    public void GameOver_PlaysDeathAddsTheGameToTheStatsAndShowsTheMenuLater()
    {
        Play();
        // With no food eaten the round ends by 10.1 s; the game is already in the stats, but Play
        // again appears only 1.5 s later.
        string died = Run("wait 10.1", "show");
        Assert.Contains("sound Death volume 1.00", died);
        Assert.DoesNotContain("Play again", died);
        Assert.Equal(1, StatsScript.DeSerialize().GamesPlayed);
        Assert.Contains("Play again at", Run("wait 1.5", "show"));
        Assert.Contains("level 1", Click(416, 448));
    }

    [Fact]
    public void Split_NeedsEnergyAboveTwoHalvesItAndEitherHalfCanBeSelected()
    {
        Play();
        PlayerScript cell = GameObject.Find("Player").GetComponent<PlayerScript>();
        // Energy of exactly 2.0 does not split; 3.0 does, into two cells of 1.5 each.
        cell.Energy = 2.0f;
        Run("press 1", "release 1", "wait 0.02");
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        cell.Energy = 3.0f;
        Assert.Contains("sound Split volume 1.00", Run("press 1", "release 1", "wait 0.02"));
        Assert.Equal(new[] { 1.5f, 1.5f }, GameObject.FindGameObjectsWithTag("Player").Select(p => p.GetComponent<PlayerScript>().Energy));
        // Aim puts world (2, 0) at screen (512 + 2 × 64, 384) = (640, 384); after 1 s of holding,
        // the original is near x 2, so clicking the centre, world origin, selects the clone left
        // behind.
        Run(Aim(new Vector3(2, 0, 0)), "press 0", "wait 1", "release 0", "wait 0.02");
        string shown = Click(512, 384) + Run("show");
        Assert.Matches(@"Player at \(2[.\d]*, 0, -0\.1\) [^\n]* materials Unselected", shown);
        Assert.Contains("Player(Clone) at (0, 0, -0.1) scale (1, 1, 1) colour RGBA(1.000, 1.000, 1.000, 1.000) materials Selected", shown);
        Assert.Matches(@"Cell Count\s+:\s+2", shown);
    }

    [Fact]
    public void SpawnIntervals_RampWithTheDifficultyAndStopAtTheRampsEnd()
    {
        Play();
        var ramps = new[] { (MainGameControllerScript.Difficulty.Easy, 0.6875f, 1.34375f),
            (MainGameControllerScript.Difficulty.Normal, 0.875f, 1.1875f), (MainGameControllerScript.Difficulty.Hard, 1.25f, 0.875f) };
        foreach ((MainGameControllerScript.Difficulty difficulty, float food, float virus) in ramps)
        {
            MainGameControllerScript.gameSettings.selectedDifficulty = difficulty;
            // The round is dated 60 s back, then 1000 s back, far past the ramp, so the intervals
            // read are its end values; Hard ends with the longest food interval and the shortest
            // virus interval, Easy the reverse.
            Controller.gameSpawnTime = Time.time - 60;
            Run("wait 0.02");
            Controller.gameSpawnTime = Time.time - 1000;
            Run("wait 0.02");
            Assert.Equal((food, virus), (Controller.foodSpawnTime, Controller.virusSpawnTime), (a, b) => System.MathF.Abs(a.Item1 - b.Item1) + System.MathF.Abs(a.Item2 - b.Item2) < 0.01f);
        }
    }

    [Fact]
    public void Virus_IsHarmlessBeforeBenignTimeThenDrainsTheCell()
    {
        Play();
        // At 3.6 s a virus exists; held on the cell for 1 s it leaves the energy at 0.2, and 2.1 s
        // later it drains energyDrain, counts one hit, and both it and the cell are gone.
        Run("wait 3.6");
        PlayerScript cell = GameObject.Find("Player").GetComponent<PlayerScript>();
        VirusScript virus = GameObject.FindWithTag("Virus").GetComponent<VirusScript>();
        HoldOn(virus, cell);
        cell.Energy = 0.2f;
        Assert.Matches(@"Virus.\(Clone\) at \(0, 0, -0\.1\) [^\n]* colour RGBA\(0\.3\d\d, 0\.6\d\d", Run("wait 1", "show"));
        Assert.Equal(0.2f, cell.Energy);
        string harmed = Run("wait 2.1");
        Assert.Contains("sound VirusHit", harmed);
        Assert.Equal(0.2f - virus.energyDrain, cell.Energy, 3);
        Assert.Equal(1, Controller.virusHit);
        Assert.True(virus == null && cell == null);
    }
}
