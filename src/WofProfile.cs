/*
 * Keeps lifetime player totals in static properties and copies them to and from PlayerPrefs. Start
 * loads the stored values. The Add methods change totals in memory only, and nothing is stored
 * until SaveProfile runs. The key strings are static fields, not constants, so changing one at
 * runtime redirects both loading and saving.
 */
using UnityEngine;

public class WofProfile : MonoBehaviour
{
	// Cache
	private Hero mHero;

	public enum Profile
	{
		HERO_LEVEL,
	}
	
	public static int heroLevel{get; private set;}
	public static int totalWill{get; private set;}
	public static int totalCash{get; private set;}
	public static int totalEnemiesKilled{get; private set;}
	public static int shotsFired{get; private set;}
	public static int totalCombos{get; private set;}
	
	public static string HERO_LEVEL = "heroLevel";
	public static string TOTAL_WILL = "totalWill";
	public static string TOTAL_CASH = "totalCash";
	public static string TOTAL_ENEMIES_KILLED = "totalEnemiesKilled";
	public static string SHOTS_FIRED = "shotsFired";
	public static string TOTAL_COMBOS = "totalCombos";
	
	void Start ()
	{
		RestoreProfile();
	}
	
	public static void SetHeroLevel(int level)
	{
		heroLevel = level;
	}
	
	public static void AddTotalWill(int will)
	{
		totalWill += will;
	}
	
	public static void AddTotalCash(int cash)
	{
		totalCash += cash;
	}
	
	public static void AddTotalEnemiesKilled(int enemiesKilled)
	{
		totalEnemiesKilled += enemiesKilled;
	}
	
	public static void AddTotalShots(int shots)
	{
		shotsFired += shots;
	}
	
	public static void AddTotalCombos(int combos)
	{
		totalCombos += combos;
	}
	
	public static void ResetProfile()
	{
		// Clears memory only; stored values stay until SaveProfile writes the zeros over them.
		heroLevel = totalWill = totalCash = totalEnemiesKilled = shotsFired = totalCombos = 0;
	}
	
	public static void RestoreProfile()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts every total at
		// zero.
		heroLevel = PlayerPrefs.GetInt(HERO_LEVEL);
		totalWill = PlayerPrefs.GetInt(TOTAL_WILL);
		totalCash = PlayerPrefs.GetInt(TOTAL_CASH);
		totalEnemiesKilled = PlayerPrefs.GetInt(TOTAL_ENEMIES_KILLED);
		shotsFired = PlayerPrefs.GetInt(SHOTS_FIRED);
		totalCombos = PlayerPrefs.GetInt(TOTAL_COMBOS);
	}
	
	public static void SaveProfile()
	{
		// SetInt alone does not force a disk write; Unity writes PlayerPrefs on quit or on
		// PlayerPrefs.Save.
		PlayerPrefs.SetInt(HERO_LEVEL, heroLevel);
		PlayerPrefs.SetInt(TOTAL_WILL, totalWill);
		PlayerPrefs.SetInt(TOTAL_CASH, totalCash);
		PlayerPrefs.SetInt(TOTAL_ENEMIES_KILLED, totalEnemiesKilled);
		PlayerPrefs.SetInt(SHOTS_FIRED , shotsFired);
		PlayerPrefs.SetInt(TOTAL_COMBOS , totalCombos);
	}
}
