/*
 * Tracks the current level's score, cash, kills, shots and combos in static properties. Score and
 * cash are pushed to the UI whenever they change. The stats are formatted as strings for result
 * screens. Start resets them, and DumpToProfile adds them into WofProfile at level end.
 */
using UnityEngine;

public class WofLevelData : MonoBehaviour
{
	/// <summary>
	/// Static values survive level reloads, so only ResetLevelStats, called from Start, clears
	/// them.
	/// </summary>
	public static int levelScore{get; private set;}
	public static int levelCash{get; private set;}
	public static int levelWill{get; private set;}
	
	public static int enemiesKilled{get; private set;}
	
	public static int shotsFired{get; private set;}
	
	public static int combos{get; private set;}
	
	public const string ENEMIES_KILLED = "Enemies Killed: ";
	public const string CASH_OBTAINED = "Cash: ";
	public const string COMBOS = "Combos: ";
	public const string SHOTS_FIRED = "Shots fired: ";
	public const string ACCURACY = "Accuracy: ";
	public const string TOTAL = "Total: ";
	
	public const string RANK_BRONZE = "Noob";
	public const string RANK_SILVER = "Fine";
	public const string RANK_GOLD = "Champion";
	public const string RANK_PLATINUM = "Badass";
	
	private Hero mHero;


	// Use this for initialization
	void Start ()
	{
		// Find References
		mHero = GameObject.Find("Hero").GetComponent<Hero>();

		ResetLevelStats();
		
		// Initialize to whatever is the starting value
		WofUIManager.UpdateScore(levelScore);
		WofUIManager.UpdateCash(levelCash);	
	}
	
	public static string GetBlockLevelStats()
	{
		// Example: 12 kills, 3 combos and 20 shots give "Accuracy: 60%". The int cast truncates,
		// so 66.7 shows as 66.
		string ret = ENEMIES_KILLED + enemiesKilled + "\n"
					+ COMBOS + combos + "\n\n"
					+ SHOTS_FIRED + shotsFired + "\n"
					+ ACCURACY + (int)CalculateAccuracy() + "%\n\n"
					+ TOTAL + "Lotsa shiny points!";
		
		return ret;
	}
	
	public static string GetXPOverTotalXP()
	{
		return 40+"/"+100+"xp";
	}
	
	public static string GetLevelCash()
	{
		return levelCash + " *d*";
	}
	
	public static string GetTotalCash()
	{
		return WofProfile.totalCash + " *d*";
	}
	
	public static string GetRank()
	{
		return RANK_BRONZE;
	}
	
	public static string GetLevelScore()
	{
		return levelScore.ToString();
	}
	
	public static string GetLevelName()
	{
		return Application.loadedLevelName;
	}
	
	public static string GetHeroLevel()
	{
		return WofProfile.heroLevel.ToString();
	}
	
	public static void KillEnemy()
	{
		enemiesKilled++;
	}
	
	public static void AddScore(int score)
	{
		levelScore += score;
		WofUIManager.UpdateScore(levelScore);
	}
	
	public static void AddCash(int cash)
	{
		levelCash += cash;
		WofUIManager.UpdateCash(levelCash);
	}
	
	public static void AddShot()
	{
		shotsFired++;
	}
	
	public static void AddCombo()
	{
		combos++;
	}

	private static float CalculateAccuracy()
	{
		// Kills per shot as a percentage; with no shots it returns 0 instead of dividing by zero.
		// It can exceed 100: 5 kills from 4 shots gives 125.
		return shotsFired > 0 ? ((float) enemiesKilled / shotsFired) * 100  : 0;
	}
	
	/// <summary>
	/// Values are added to the profile totals rather than set, so each call counts the level again.
	/// </summary>
	public static void DumpToProfile()
	{
		WofProfile.AddTotalCash(levelCash);
		WofProfile.AddTotalCombos(combos);
		WofProfile.AddTotalEnemiesKilled(enemiesKilled);
		WofProfile.AddTotalWill(levelWill);
		WofProfile.AddTotalShots(shotsFired);
	}

	public static void ResetLevelStats()
	{
		shotsFired = 0;
		combos = 0;
		levelWill = 0;
		levelScore = 0;
		enemiesKilled = 0;
		levelCash = 0;
	}
}
