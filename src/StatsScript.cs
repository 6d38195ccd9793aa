/*
 * Holds lifetime statistics per difficulty, formats them as a fixed-width text table and stores
 * them as one XML file per difficulty in the game's data directory. AddGameStats loads the record
 * for the currently selected difficulty, folds one finished game into totals, maxima and running
 * averages, and writes it back. When no file exists, loading first writes a zeroed record, so a
 * first read returns zeros instead of failing to open a file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class StatsScript  {
	public int Highscore { get; set; }
	public float LongestGame { get; set; }
	public float TotalTimePlayed { get; set; }
	public int GamesPlayed { get; set; }
	public int FoodEaten { get; set; }
	public int VirusesKilled { get; set; }
	public int CellCount { get; set; }
	/// <summary>
	/// The Avg10 fields are running averages that AddGameStats updates in place; the individual
	/// games are not stored.
	/// </summary>
	public float Avg10Survivaltime { get; set; }
	public float Avg10FoodEaten { get; set; }
	public float Avg10VirusesKilled { get; set; }
	public float Avg10CellCount { get; set; }

	public override string ToString() {
		return GenerateStatsString(MainGameControllerScript.gameSettings.selectedDifficulty.ToString());
	}
	public string ToString(MainGameControllerScript.Difficulty difficulty) {
		return GenerateStatsString(difficulty.ToString());
	}
	/// <summary>
	/// Each row left-aligns the label in 24 characters and right-aligns the value in 10, so the
	/// columns line up when shown in a fixed-width font.
	/// </summary>
	private string GenerateStatsString(string difficulty) {
		string stringToReturn = "All Time Sums for " + difficulty + "\r\n";
		stringToReturn += "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "Highscore", Highscore.ToString())  + "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "Longest Game", LongestGame.ToString ("0.00")) + "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "Total Time Played", TotalTimePlayed.ToString ("0.00"))+ "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "Games Played", GamesPlayed)+ "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "FoodEaten", FoodEaten)+ "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "VirusesKilled", VirusesKilled)+ "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "CellCount", CellCount)+ "\r\n";
		
		stringToReturn += "\r\n";
		stringToReturn +="Averages over the last 10 Games\r\n";
		stringToReturn += "\r\n";
		// Averages show N/A while fewer than ten games have been recorded.
		stringToReturn += String.Format("   {0,-24} :{1,10}", "Survivaltime", GamesPlayed < 10 ? "N/A" : Avg10Survivaltime.ToString ("0.00"))+ "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "FoodEaten", GamesPlayed < 10 ? "N/A" : Avg10FoodEaten.ToString ("0.00"))+ "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "VirusesKilled", GamesPlayed < 10 ? "N/A" : Avg10VirusesKilled.ToString ("0.00"))+ "\r\n";
		stringToReturn += String.Format("   {0,-24} :{1,10}", "CellCount", GamesPlayed < 10 ? "N/A" : Avg10CellCount.ToString ("0.00"))+ "\r\n";
		return stringToReturn;
	}

	public static  void Serialize(StatsScript objectToSerialize) {
		// The path is the data directory, a backslash, the difficulty name and .xml;
		// FileMode.Create truncates any existing file before writing.
		string fileName = MainGameControllerScript.dataDirectory + "\\"+ MainGameControllerScript.gameSettings.selectedDifficulty.ToString () + ".xml";
		XmlSerializer serializer = new XmlSerializer(typeof(StatsScript));
		Stream fs = File.Open(fileName, FileMode.Create);
		serializer.Serialize(fs, objectToSerialize);
		fs.Close();
	}
	
	public static void Serialize(StatsScript objectToSerialize, MainGameControllerScript.Difficulty difficulty) {
		string fileName = MainGameControllerScript.dataDirectory + "\\"+ difficulty.ToString () + ".xml";
		XmlSerializer serializer = new XmlSerializer(typeof(StatsScript));
		Stream fs = File.Open(fileName, FileMode.Create);
		serializer.Serialize(fs, objectToSerialize);
		fs.Close();
	}	
	
	public static StatsScript DeSerialize() {
		string fileName = MainGameControllerScript.dataDirectory + "\\"+ MainGameControllerScript.gameSettings.selectedDifficulty.ToString () + ".xml";
		// On first use this creates the directory and a zeroed record, so the Open below finds a
		// file.
		if (!File.Exists(fileName)) {
			if(!Directory.Exists(MainGameControllerScript.dataDirectory)) {
				Directory.CreateDirectory(MainGameControllerScript.dataDirectory);
			}
			Serialize(new StatsScript());
		}
		
		using (Stream fs = File.Open(fileName, FileMode.Open)) {
			XmlSerializer serializer = new XmlSerializer(typeof(StatsScript));
			return (StatsScript) serializer.Deserialize(XmlReader.Create(fs));
		}
	}
	
	public static StatsScript DeSerialize(MainGameControllerScript.Difficulty difficulty) {
		string fileName = MainGameControllerScript.dataDirectory + "\\"+ difficulty.ToString () + ".xml";
		if (!File.Exists(fileName)) {
			// A missing file is first written as a zeroed record, so the Open below finds a file.
			Serialize(new StatsScript(), difficulty);
		}
		using (Stream fs = File.Open(fileName, FileMode.Open)) {
			XmlSerializer serializer = new XmlSerializer(typeof(StatsScript));
			return (StatsScript) serializer.Deserialize(XmlReader.Create(fs));
		}
	}	
	
	public static void AddGameStats(OneGameStatsScript oneGameStats) {
		// This reads, updates and rewrites the file for the currently selected difficulty, not for
		// any difficulty passed in.
		StatsScript stats = DeSerialize();
		if(oneGameStats.Score > stats.Highscore) {
			stats.Highscore = oneGameStats.Score;
		}
		if (oneGameStats.GameTime > stats.LongestGame) {
			stats.LongestGame = oneGameStats.GameTime;
		}
		stats.TotalTimePlayed += oneGameStats.GameTime;
		stats.GamesPlayed += 1;
		stats.FoodEaten += oneGameStats.FoodEaten;
		stats.VirusesKilled += oneGameStats.VirusesKilled;
		stats.CellCount += oneGameStats.CellCount;

		// Each average keeps 90% of its old value and adds 10% of the new game. For example, an
		// old value of 5.0 and a new game of 15 give (5*9+15)/10 = 6.0.
		stats.Avg10Survivaltime = (stats.Avg10Survivaltime * 9.0f + oneGameStats.GameTime)/10.0f;
		stats.Avg10FoodEaten = (stats.Avg10FoodEaten * 9.0f + oneGameStats.FoodEaten)/10.0f;
		stats.Avg10VirusesKilled = (stats.Avg10VirusesKilled * 9.0f + oneGameStats.VirusesKilled)/10.0f;
		stats.Avg10CellCount = (stats.Avg10CellCount * 9.0f + oneGameStats.CellCount)/10.0f;

		Serialize(stats);
	}
}
