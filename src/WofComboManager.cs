/*
 * Turns kill and combo events into floating score text, and adds each score to the hero's will and
 * to the level score. Simple kills show their text at once. Combo events from the same Interactive
 * are grouped. The first event shows text and pays immediately; later ones only raise a counter
 * and a pooled score. CheckMultipleCombo, run each FixedUpdate, pays a bonus for groups of two or
 * more once their age passes a limit. Awake sets the shared static state, so the static calls need
 * it to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class WofComboManager : MonoBehaviour
{
	public UIFont comboFont;
	
	public Color simpleComboColor;
	public Color simpleOutlineColor;
	public int simpleOutlineThickness;
	
	public Color nameComboColor;
	public Color nameOutlineColor;
	public int nameOutlineThickness;
	
	public Color specialComboColor;
	public Color specialOutlineColor;
	public int specialOutlineThickness;
	
	/// <summary>
	/// A group is checked early when its age is between 0.4 and 0.5 seconds. Otherwise it waits
	/// until 2 seconds, when it is paid if it has grown and then removed.
	/// </summary>
	private float LIFETIME_FIRST_LIMIT = .4f;
	private float LIFETIME_SECOND_LIMIT = 2f;
	
	private static Hero mHero;
	
	private static WofComboManager instance;
	
	private int mNumCombos;
	[SerializeField]
	private string[] comboStrings;

	
	private static Vector3 mTextOffset = new Vector3(0, .03f, 0);
	private static Vector3 mUpSpeed = new Vector3(0, 90, 0);

	
	
	/// <summary>
	/// Pending state for one combo origin: age in seconds, event count, and the screen position of
	/// the first event. score holds only the later events' scores, since the first event is paid on
	/// its own.
	/// </summary>
	private class SpecialCombo
	{
		public float lifeTime;
		public int enemiesSubmitted;
		public Vector3 screenPosition;
		public int score;
	}
	
	private static Dictionary<Interactive, SpecialCombo> recentComboSubmissions;
	/// <summary>
	/// Finished origins are collected here and removed after the loop, because removing from a
	/// dictionary while enumerating its keys throws.
	/// </summary>
	private List<Interactive> removals;
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Debug.LogError("Can't instantiate two ComboManagers!");
		}
		
		mHero = GameObject.Find("Hero").GetComponent<Hero>();

		recentComboSubmissions = new Dictionary<Interactive, SpecialCombo>();
		removals = new List<Interactive>();
	}

	void FixedUpdate()
	{
		CheckMultipleCombo();
	}
	
	public void CheckMultipleCombo()
	{
		foreach(Interactive origin in recentComboSubmissions.Keys)
		{
			// SpecialCombo is a class, so changing info's fields updates the stored entry in
			// place.
			SpecialCombo info = recentComboSubmissions[origin];
			
			if(info.lifeTime >= LIFETIME_FIRST_LIMIT && info.lifeTime <= LIFETIME_FIRST_LIMIT + .1f)
			{
				if (info.enemiesSubmitted >= 2)
				{
					// The bonus grows by 25% per event. For example, 3 events with a pooled score
					// of 100 give 100 × 1.75 = 175, labelled with comboStrings[1].
					int score = (int) (info.score * (1 + (.25 * info.enemiesSubmitted)));
					instance.StartCoroutine(LoadComboText(info.screenPosition, specialComboColor, instance.specialOutlineColor, instance.specialOutlineThickness,
					                                      comboStrings[info.enemiesSubmitted - 2], score));

					mHero.AddWill(score);
					WofLevelData.AddScore(score);

					removals.Add(origin);
				}
				else
				{
					// A group still holding one event keeps ageing through the early window and
					// becomes a candidate for the 2-second payout.
					info.lifeTime += Time.deltaTime;
				}
			}
			else if(info.lifeTime >= LIFETIME_SECOND_LIMIT)
			{
				if (info.enemiesSubmitted >= 2)
				{
					int score = (int) (info.score * (1 + (.25 * info.enemiesSubmitted)));
					instance.StartCoroutine(LoadComboText(info.screenPosition, specialComboColor, instance.specialOutlineColor, instance.specialOutlineThickness,
					                                      comboStrings[info.enemiesSubmitted - 2], score));

					mHero.AddWill(score);
					WofLevelData.AddScore(score);
				}
				
				removals.Add(origin);
			}
			else
			{
				// Called from FixedUpdate, Time.deltaTime gives the fixed step, so age grows by
				// that step per call.
				info.lifeTime += Time.deltaTime;
			}
		}

		for(int i = removals.Count-1; i >= 0; i--)
		{
			recentComboSubmissions.Remove(removals[i]);
		}
		
		removals.Clear();
	}
	
	/* ==============
	 * Simple Kills 
	 * ==============*/
	public static void SubmitSimpleKillMessage(Vector3 position, string message, int score)
	{
		UICamera.mainCamera.WorldThroughCameras(Camera.main, Vector2.zero);
		Vector3 screenPosition = UICamera.mainCamera.WorldThroughCameras(Camera.main, position);
		screenPosition.z = 0;
		
		instance.StartCoroutine(LoadComboText(screenPosition, instance.simpleComboColor, instance.simpleOutlineColor, instance.simpleOutlineThickness,
		                                      message,
		                                      score));
		mHero.AddWill(score);
		WofLevelData.AddScore(score);

	}

	
	/// <summary>
	/// Unlike SubmitSimpleKillMessage, this shows only a "+score" text placed at the world position
	/// through DisplayTextWorld.
	/// </summary>
	public static void SubmitSimpleKill(Vector3 position, int score)
	{
		TextManager.DisplayTextWorld("+" + score.ToString(), instance.comboFont, instance.simpleComboColor, position)
		           .SetOutline(instance.simpleOutlineThickness, instance.simpleOutlineColor)
		           .FadeOut(1f)
		           .Float(1f, mUpSpeed)
		           .Bounce(.3f, .5f);
		mHero.AddWill(score);
		WofLevelData.AddScore(score);
	}

	/* =======================
	 * Combo Over Time Object 
	 * =======================*/
	public static void SubmitNameCombo(Interactive comboOrigin, Vector3 position)
	{
		LoadComplexCombo(comboOrigin, position, instance.nameComboColor, instance.nameOutlineColor, instance.nameOutlineThickness,
		                 comboOrigin.GetComboString(), comboOrigin.GetComboScore());
	}
	
	public static void SubmitSpecialCombo(Interactive comboOrigin, Vector3 position, string text, int score)
	{
		LoadComplexCombo(comboOrigin, position, instance.specialComboColor, instance.specialOutlineColor, instance.specialOutlineThickness,
		                                      text,
		                                      score);
	}

	/// <summary>
	/// The first event from an origin shows its text, pays its score and opens a group with count 1
	/// and pooled score 0. Later events before the group is removed only add to the count and the
	/// pool. Every call counts one combo in the level stats.
	/// </summary>
	private static void LoadComplexCombo(Interactive comboOrigin, Vector3 position, Color textColor, Color outlineColor, int outlineThickness, string text, int score)
	{
		if(!recentComboSubmissions.ContainsKey(comboOrigin))
		{
			SpecialCombo data = new SpecialCombo();
			data.enemiesSubmitted++;
			
			UICamera.mainCamera.WorldThroughCameras(Camera.main, Vector2.zero);
			data.screenPosition = UICamera.mainCamera.WorldThroughCameras(Camera.main, position);
			data.screenPosition.z = 0;
			
			// The first ever combo event
			instance.StartCoroutine(LoadComboText(data.screenPosition, textColor, outlineColor, outlineThickness,
			                                      text,
			                                      score));
			
			mHero.AddWill(score);
			WofLevelData.AddScore(score);
			recentComboSubmissions.Add(comboOrigin, data);
		}
		else
		{
			SpecialCombo info = recentComboSubmissions[comboOrigin];
			info.enemiesSubmitted++;
			info.score += score;
		}
		
		WofLevelData.AddCombo();
	}
	
	/// <summary>
	/// Shows the label, waits 0.3 seconds, then shows "+score" offset down by mTextOffset; both
	/// texts fade and float for one second. WaitForSeconds uses scaled time, so a pause delays the
	/// second text.
	/// </summary>
	static IEnumerator LoadComboText(Vector3 screenPos, Color color, Color outlineColor, int outlineThickness, string text, int score)
	{
		TextManager.DisplayText(text, instance.comboFont, color, screenPos)
		.SetOutline(outlineThickness, outlineColor)
		.FadeOut(1f)
		.Float(1f, mUpSpeed)
		.Bounce(.3f, .5f);

		yield return new WaitForSeconds(.3f);
		
		TextManager.DisplayText("+" + score.ToString(), instance.comboFont, color, screenPos - mTextOffset)
				   .SetOutline(outlineThickness, outlineColor)
				   .FadeOut(1f)
				   .Float(1f, mUpSpeed)
				   .Bounce(.3f, .5f);
	}
}
