/*
 * When triggered, shows each configured string as an outlined label, one below the next. A new
 * line appears every 1.2 s. The labels are then faded out in the same order, spaced by
 * fadeOutSpeed seconds.
 */
using UnityEngine;
using System.Collections;

public class TriggerText : WofTrigger {

	public UIFont textFont;
	public Color textColor;
	public Color outlineColor;
	public float fadeInSpeed;
	public float fadeOutSpeed;
	public string[] strings;
	private float interval = 0.15f;
	
	public override IEnumerator TriggerFunction(Collider collider) {
		UILabel[] uiStrings = new UILabel[strings.Length];
		for (int i=0; i<strings.Length; i++) {
			uiStrings[i] =TextManager.DisplayTextNormalized(strings[i], textFont, 
			                           textColor, 
			                           new Vector3(0.75f, 0.75f - i*interval,0)).FadeIn(fadeInSpeed).SetOutline(1, outlineColor);
			yield return new WaitForSeconds(1.2f);
		}
		
		for (int i=0; i<strings.Length; i++) {
			uiStrings[i].FadeOut(0.5f);
			yield return new WaitForSeconds(fadeOutSpeed);
		}
	}
}
