/*
 * Creates one object that is kept across scene loads, with two audio sources: a looping one for
 * music and one for effects. Clips are played by the name they were given in AddClip. Nothing
 * plays until SetEnable(true), and effects also need SoundSettings.IsPlaySound. Setup must run
 * before Instance is used.
 */
using System.Collections.Generic;
using UnityEngine;
using Achievements;

namespace Framework.Sound
{
	/// <summary>
	/// Plays the music and effect clips registered by name, on an object kept across scenes.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		public static SoundManager Instance { get; private set; }

		private AudioSource bgmSource;
		private AudioSource effectSource;
		private bool isEnabled;
		private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		public static void Setup()
		{
			var go = new GameObject("SoundManager");
			DontDestroyOnLoad(go);
			Instance = go.AddComponent<SoundManager>();
			Instance.bgmSource = go.AddComponent<AudioSource>();
			Instance.bgmSource.loop = true;
			Instance.effectSource = go.AddComponent<AudioSource>();
		}

		public void SetEnable(bool enable)
		{
			isEnabled = enable;
		}

		public void AddClip(string name, AudioClip clip)
		{
			// Adding a name a second time replaces the earlier clip.
			clips[name] = clip;
		}

		public void PlayBGM(string name)
		{
			if (!isEnabled)
				return;
			// A name that was never added makes the dictionary throw KeyNotFoundException.
			bgmSource.clip = clips[name];
			bgmSource.Play();
		}

		public void StopBGM()
		{
			bgmSource.Stop();
		}

		public void PlayOneShot(string name)
		{
			if (isEnabled && Singleton<SoundSettings>.Instance.IsPlaySound)
				effectSource.PlayOneShot(clips[name]);
		}
	}
}
