/*
 * Writes persistent progress to PlayerPrefs when SaveStats is called. It stores the kill total,
 * last level played, furthest completed level, best score per level, accumulated will and hero
 * level. Start must first find the object named Hero, because SaveStats reads its will and level.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class WofSaveManager : MonoBehaviour
{
	public struct Stats
	{
		public const string GRAVGUN_UNLOCKED = "GRAVGUN_ULOCKED";
		public const string SHIELD_UNLOCKED = "SHIELD_UNLOCKED";
		public const string ROCKET_LAUNCHER_UNLOCKED = "ROCKET_LAUNCHER_UNLOCKED";
			
		public const string WILL = "WILL";
		public const string HERO_LEVEL = "HERO_LEVEL";
		
		public const string LAST_LEVEL_PLAYED = "LAST_LEVEL_PLAYED";
		public const string LAST_LEVEL_COMPLETED = "LAST_LEVEL_COMPLETED";
		public const string HOURS_PLAYED = "HOURS_PLAYED";
		public const string TOTAL_KILLS = "TOTAL_KILLS";		
		public const string FAVORITE_WEAPON = "FAVORITE_WEAPON";
		
		public const string MAX_LEVEL_SCORE = "MAX_LEVEL_SCORE";
	}

	private Hero _hero;
	
	// Use this for initialization
	void Start ()
	{
		_hero = GameObject.Find("Hero").GetComponent<Hero>();
	}
	
	public void SaveStats()
	{
		// =========================
		// Save Weapons unlocked
		// =========================
		PlayerPrefsX.SetBool(Stats.GRAVGUN_UNLOCKED, PlayerPrefsX.GetBool(Stats.GRAVGUN_UNLOCKED));
		PlayerPrefsX.SetBool(Stats.SHIELD_UNLOCKED, PlayerPrefsX.GetBool(Stats.SHIELD_UNLOCKED));
		PlayerPrefsX.SetBool(Stats.ROCKET_LAUNCHER_UNLOCKED, PlayerPrefsX.GetBool(Stats.ROCKET_LAUNCHER_UNLOCKED));
	
		// =========================
		// Save kills
		// =========================
		int prevTotal = PlayerPrefs.GetInt(Stats.TOTAL_KILLS);
		// Kills are added to the stored total, so saving the same level twice counts its kills
		// twice.
		int newTotal = prevTotal + WofLevelData.enemiesKilled;
		PlayerPrefs.SetInt(Stats.TOTAL_KILLS, newTotal);
	
		// =========================
		// Save Farthest level
		// =========================
		PlayerPrefs.SetString(Stats.LAST_LEVEL_PLAYED, Application.loadedLevelName);
		
		// Levels are compared by their trailing number, and a name without one gives -1. Example:
		// a stored Underwater2 against a current Underwater3 compares 2 < 3, so the record moves
		// forward.
		int lastPreviousLevelCompleted = LevelNumber(PlayerPrefs.GetString(Stats.LAST_LEVEL_COMPLETED));
		int levelCompleted = LevelNumber(Application.loadedLevelName);
		if(levelCompleted > lastPreviousLevelCompleted)
		{
			PlayerPrefs.SetString(Stats.LAST_LEVEL_COMPLETED, Application.loadedLevelName);
		}
		
		int levelScore = WofLevelData.levelScore;
		// Check if this is the highest score in that level
		
		string maxScoreKey = Stats.MAX_LEVEL_SCORE + Application.loadedLevelName;
		if(levelScore > PlayerPrefs.GetInt(maxScoreKey))
		{
			PlayerPrefs.SetInt(maxScoreKey, levelScore);
		}
		
	
		// =========================
		// Save Will
		// =========================
		int totalWill = PlayerPrefs.GetInt(Stats.WILL) + _hero.will;
		PlayerPrefs.SetInt(Stats.WILL, totalWill);
		PlayerPrefs.SetInt(Stats.HERO_LEVEL, _hero.level);
	}

	// The number a level's name ends with (Underwater0 is 0, Underwater_2 is 2), or -1 without one.
	private static int LevelNumber(string levelName)
	{
		Match number = Regex.Match(levelName, @"\d+$");
		return number.Success ? int.Parse(number.Value) : -1;
	}
}
