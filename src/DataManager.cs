using UnityEngine;

/// <summary>
/// On the kept "DataManager" object: the scene that asked for the video, the start of the video
/// flow or its error scene, and the count of failures.
/// </summary>
public class DataManager : MonoBehaviour
{
	const int FailureLimit = 3;

	int failures;

	public string SceneName { get; private set; }

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void SetScene(string sceneName)
	{
		SceneName = sceneName;
	}

	/// <summary>
	/// 1 starts the video flow; 2 shows its error.
	/// </summary>
	public void MoveCAStartORError(int kind)
	{
		Application.LoadLevel(kind == 1 ? "CAFastScene" : "CAStartErrorScene");
	}

	/// <summary>
	/// Counts a failure; true once the failures reach the limit, which then starts again.
	/// </summary>
	public bool addFalseCount()
	{
		failures++;
		if (failures < FailureLimit) return false;
		failures = 0;
		return true;
	}
}
