/*
 * Runs the end of a level. It eases the hero traveller's speed to zero and waits, then lets the
 * final boss enter if one exists in the scene. After a further wait, it reports the level
 * complete.
 */
using UnityEngine;
using System.Collections;

public class TriggerEndLevel : WofTrigger {

	public float stopHeroMoveTime;
	public float finalBossAppearDelay;
	public float endLevelDelay;

	private HeroTraveller mHeroTraveller;
	private MinikrakeTraveller mMinikrake;

	void Start () {
		mHeroTraveller = GameObject.Find("HeroTraveller").GetComponent<HeroTraveller>();
		// The boss traveller is optional. If it is not found, the appear step is skipped.
		if (GameObject.Find("MinikrakeTraveller")) {
			mMinikrake = GameObject.Find("MinikrakeTraveller").GetComponent<MinikrakeTraveller>();
		}
	}
	
	public override IEnumerator TriggerFunction(Collider collider) {
		Go.to(mHeroTraveller, stopHeroMoveTime, new GoTweenConfig().vector3Prop("HeroSpeed", Vector3.zero));
		yield return new WaitForSeconds(stopHeroMoveTime + finalBossAppearDelay);
		if (mMinikrake) {
			mMinikrake.AppearIntoScreen();
		}
		// finalBossAppearDelay is counted in both waits. For example, with stop 2, delay 1 and end
		// 3, the boss appears at 3 s and the level completes at 7 s.
		yield return new WaitForSeconds(finalBossAppearDelay + endLevelDelay);
		WofGame.LevelComplete();
		yield return null;
	}
}
