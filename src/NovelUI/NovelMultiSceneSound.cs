using UnityEngine;

namespace NovelUI
{
	public class NovelMultiSceneSound : MultiSceneSound
	{
		/// <summary>
		/// Fades the music out over the seconds given, then destroys the object.
		/// </summary>
		public void FadeOutAndDestroy(float seconds)
		{
			TweenSound.Begin(gameObject, seconds, 0f).OnFinish = () => Destroy(gameObject);
		}
	}
}
