using System.Xml.Linq;
using UnityEngine;
using NovelUI;

/// <summary>
/// The novel controller that reads its scenarios in the player's language, else in English.
/// </summary>
public class MultiLanguageNovelController : BaseNovelController
{
	public static MultiLanguageNovelController Instance { get; private set; }

	public string ScenarioID
	{
		get { return Novel.ScenarioId; }
	}

	void Awake()
	{
		Instance = this;
	}

	protected override XElement LoadScenario(string scenarioId)
	{
		var text = Resources.Load<TextAsset>("scenario/" + LULocalization.GetLanguage() + "/" + scenarioId)
			?? Resources.Load<TextAsset>("scenario/en/" + scenarioId);
		return XElement.Parse(text.text);
	}
}
