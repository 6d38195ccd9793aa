using UnityEngine;

// the stats collected for a single game
/// <summary>
/// Summary of one game passed to the stats store.
/// </summary>
public class OneGameStatsScript
{
    public int Score { get; set; }
    public float GameTime { get; set; }
    public int FoodEaten { get; set; }
    public int VirusesKilled { get; set; }
    public int CellCount { get; set; }
}
