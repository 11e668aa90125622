using UnityEngine;

/// <summary>
/// Hands an object to the next scene.
/// </summary>
public class TriggerInfo
{
	static readonly TriggerInfo instance = new TriggerInfo();

	public static TriggerInfo getInstance()
	{
		return instance;
	}

	public object Param { get; private set; }

	public static void LoadLevelWithObject(string level, object param)
	{
		instance.Param = param;
		Application.LoadLevel(level);
	}
}
