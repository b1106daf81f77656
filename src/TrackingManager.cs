/*
 * Counts per-level kills and shots in a static LevelTracker that the static methods update.
 * calculateLevelStats derives accuracy from those counts, and resetLevelTracking swaps in a fresh
 * tracker. The trackers are created in Start, so a call made before any TrackingManager has
 * started finds them null.
 */
using UnityEngine;

public class TrackingManager : MonoBehaviour {

    private static ProfileTracker mProfileTracker;
    private static LevelTracker mLevelTracker;

    // Use this for initialization
    void Start () {

        mLevelTracker = new LevelTracker();
        mProfileTracker = new ProfileTracker();
    }

    public static void enemyKilled() {
        mLevelTracker.enemiesKilled++;
    
    }

    public static void fireShot() {
        mLevelTracker.shotsFired++;
    }
    
    public static void calculateLevelStats() {
        mLevelTracker.calculateStats();
    }
    
    public static void resetLevelTracking() {
        // Replacing the object zeroes every counter at once, including accuracy.
        mLevelTracker = new LevelTracker();
    }

    public class ProfileTracker {

    }

    private class LevelTracker {
        public int enemiesKilled;
        public int shotsFired;
        public int accuracy;
        public int loot;
        
        public void calculateStats() {
            // A whole percentage: 3 kills from 10 shots gives 30; no shots gives 0.
            accuracy = shotsFired > 0 ? enemiesKilled * 100 / shotsFired : 0;
        }
    }
}
