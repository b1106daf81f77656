/*
 * Sets the explosion clip from the scene HeroConfig level type; SPACE sets none, so
 * SimpleParticle.Reset picks the clip.
 */
using UnityEngine;

public class Explosion : SimpleParticle {
	protected override void Init() {
		base.Init();
		HeroConfig heroConfig = GameObject.Find("HeroConfig").GetComponent<HeroConfig>();

		switch (heroConfig.levelType) {
			case HeroConfig.LevelType.OPEN_AIR:
				mClipName = "explosion";
				break;
			case HeroConfig.LevelType.UNDERWATER:
				mClipName = "uw_explosion";
				break;
		}
	}
}
