using UnityEngine;

/// <summary>
/// Runs coroutines for plain classes, on its own object kept across scenes.
/// </summary>
public class LanmeTiaEventDispatcher : MonoBehaviour
{
	static LanmeTiaEventDispatcher instance;

	public static LanmeTiaEventDispatcher Instance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("LanmeTiaEventDispatcher");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<LanmeTiaEventDispatcher>();
			}
			return instance;
		}
	}
}
