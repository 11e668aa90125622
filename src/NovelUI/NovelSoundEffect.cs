/*
 * Plays sound clips as one-shots on a lazily made object with an AudioSource. That object goes
 * with its scene, so the first call after a load makes a new one.
 */
using UnityEngine;

namespace NovelUI
{
	/// <summary>
	/// Plays the novel scene's sound effects.
	/// </summary>
	public class NovelSoundEffect : MonoBehaviour
	{
		static NovelSoundEffect instance;

		public static NovelSoundEffect Instance
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject("NovelSoundEffect");
					go.AddComponent<AudioSource>();
					instance = go.AddComponent<NovelSoundEffect>();
				}
				return instance;
			}
		}

		public void Play(AudioClip clip)
		{
			GetComponent<AudioSource>().PlayOneShot(clip);
		}
	}
}
