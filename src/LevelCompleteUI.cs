/*
 * Single level-complete screen. Awake registers the first instance in a static field, and the
 * static Show copies eight strings from WofLevelData into the assigned labels. Show dereferences
 * that field, so it works only after an instance has woken.
 */
using UnityEngine;

public class LevelCompleteUI : MonoBehaviour {

    private static LevelCompleteUI instance;

    public UILabel levelStats;
    public UILabel levelCash;
    public UILabel totalCash;
    public UILabel rank;
    public UILabel levelScore;
    public UILabel levelName;
    public UILabel currentXP;
    public UILabel currentLevel;

	// Use this for initialization
	void Awake () {
	    if (instance == null) {
            instance = this;
        } else { 
            // A second instance is only logged; it stays in the scene, but Show never touches its
            // labels.
            Debug.Log("Cannot create two LevelCompleteUIs");
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Values are read at call time, so the screen reflects whatever WofLevelData holds when the
    /// menu opens.
    /// </summary>
    public static void Show() {
        instance.levelStats.text = WofLevelData.GetBlockLevelStats();
        instance.levelCash.text = WofLevelData.GetLevelCash();
        instance.totalCash.text = WofLevelData.GetTotalCash();
        instance.rank.text = WofLevelData.GetRank();
        instance.levelScore.text = WofLevelData.GetLevelScore();
        instance.levelName.text = WofLevelData.GetLevelName();
        instance.currentXP.text = WofLevelData.GetXPOverTotalXP();
        instance.currentLevel.text = WofLevelData.GetHeroLevel();
    }
}
