/*
 * Plays clips through a fixed pool of AudioSource components created on one singleton object.
 * PlaySound takes a source from the end of the pool and moves it to the active list. LateUpdate
 * returns sources that are no longer playing to the pool. Stop, query and fade calls search the
 * active list by clip, so they only reach sounds started through PlaySound. Every static method
 * reads instance, so Awake must have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WofAudioManager : MonoBehaviour
{
	/// <summary>
	/// Number of AudioSources created in Awake; it caps how many sounds can play at once.
	/// </summary>
	public int soundInitSize;

	[Range(0,1)]
	public float volume;
	
	// Singleton
	private static WofAudioManager instance;
	
	private List<AudioSource> mAudioSourcePool;
	private List<AudioSource> mActiveAudioSources;
	
	void Awake()
	{
		// A second manager only logs an error and builds no pool, so static calls keep using the
		// first one.
		if (instance == null)
		{
			instance = this;
			
			mAudioSourcePool = new List<AudioSource>();
			mActiveAudioSources = new List<AudioSource>();
			
			
			// Every pooled source gets the same volume here, and again each time PlaySound hands it
			// out, so a source reused after FadeOut plays at full volume.
			for(int i = 0; i < soundInitSize; i++)
			{
				AudioSource src = gameObject.AddComponent<AudioSource>();
				src.volume = volume;
				mAudioSourcePool.Add(src);
			}
		}
		else
		{
			Debug.LogError("Can't instantiate 2 AudioManagers!");
		}
	}
	
	void LateUpdate()
	{
		List<AudioSource> activeSources = instance.mActiveAudioSources;
		List<AudioSource> sourcePool = instance.mAudioSourcePool;
		
		for(int i = 0; i < activeSources.Count; i++)
		{
			AudioSource source = activeSources[i];
			if(!source.isPlaying)
			{
				activeSources.Remove(source);
				sourcePool.Add (source);
			}
		}
	}
	
	public static void PlaySound(AudioClip clip)
	{
		PlaySound(clip, false);
	}
	
	public static void PlaySound(AudioClip clip, bool loop)
	{
		List<AudioSource> activeSources = instance.mActiveAudioSources;
		List<AudioSource> sourcePool = instance.mAudioSourcePool;
		
		// The last pooled source is taken so removal happens at the list's end. When the pool is
		// empty the index is -1 and the request is dropped without playing.
		int sourceIndex = sourcePool.Count-1;
		if(sourceIndex>-1)
		{
			AudioSource availableSource = sourcePool[sourceIndex];
			sourcePool.RemoveAt(sourceIndex);

			availableSource.clip = clip;
			availableSource.loop = loop;
			availableSource.volume = instance.volume;
			availableSource.Play();
			activeSources.Add(availableSource);
		}
	}

	/// <summary>
	/// Clips are matched by reference. A stopped source still counts until LateUpdate moves it back
	/// to the pool.
	/// </summary>
	public static bool IsPlaying(AudioClip clip)
	{
		List<AudioSource> activeSources = instance.mActiveAudioSources;
		
		for(int i = 0; i < activeSources.Count; i++)
		{
			AudioSource source = activeSources[i];
			
			if(source.clip == clip)
			{
				return true;
			}
		}

		return false;
	}

	public static void StopSound(AudioClip clip)
	{
		List<AudioSource> activeSources = instance.mActiveAudioSources;
		
		for(int i = 0; i < activeSources.Count; i++)
		{
			AudioSource source = activeSources[i];
			
			// Only the first active source with this clip is stopped; other copies of the clip
			// keep playing.
			if(source.clip == clip)
			{
				source.Stop();
				return;
			}
		}
	}

	public static void StopAllSounds()
	{
		List<AudioSource> activeSources = instance.mActiveAudioSources;
		
		for(int i = 0; i < activeSources.Count; i++)
		{
			// Stop leaves sources in the active list; LateUpdate returns them to the pool
			// afterwards.
			activeSources[i].Stop();
		}
	}
	
	public static void PauseAllSounds()
	{
		List<AudioSource> activeSources = instance.mActiveAudioSources;
		
		for(int i = 0; i < activeSources.Count; i++)
		{
			MonoBehaviour.print("pausing " + activeSources[i].clip.name);
			activeSources[i].Pause();
		}
	}
	
	public static void FadeOutSound(AudioClip clip, float time)
	{
		List<AudioSource> activeSources = instance.mActiveAudioSources;
		
		for(int i = 0 ; i < activeSources.Count; i ++)
		{
			AudioSource source = activeSources[i];
			if(source.clip == clip)
			{
				// The coroutine runs on the singleton, so it only continues while that object is
				// active. Only the first matching source fades.
				instance.StartCoroutine(FadeOut(source, time));
				return;
			}
		}
	}
	
	static IEnumerator FadeOut(AudioSource source, float time)
	{
		// The rate comes from the volume at call time, so the volume reaches zero after about time
		// seconds. For example, volume 0.8 over 2 seconds drops by 0.4 per second. Time.deltaTime
		// follows Time.timeScale, so the fade stalls while the game is paused at scale 0.
		float fadeRate = source.volume / time;
		
		while(source.volume > 0)
		{
			source.volume -= fadeRate * Time.deltaTime;
			yield return null;
		}
		source.Stop();
	}
}
