using UnityEngine;

namespace NovelUI
{
	/// <summary>
	/// The music object kept across scenes; a second one made by a scene load goes at once.
	/// </summary>
	public class MultiSceneSound : MonoBehaviour
	{
		public static MultiSceneSound Instance { get; private set; }

		protected void Awake()
		{
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
}
