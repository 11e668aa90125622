using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The game's constants from the "settings" resource. Callers in NovelUI and in NovelData both name
/// it without a namespace, so it is global.
/// </summary>
public class NovelConstants
{
	static NovelConstants instance;
	public static NovelConstants Instance
	{
		get { return instance ?? (instance = new NovelConstants()); }
	}

	public string ApiRoot;
	public string AssetDownloadSourceRoot;
	public bool DebugMode;

	NovelConstants()
	{
		var constants = XDocument.Parse(Resources.Load<TextAsset>("settings").text).Root.Element("constants");
		ApiRoot = constants.Element("ApiRoot").Value;
		AssetDownloadSourceRoot = constants.Element("AssetDownloadSourceRoot").Value;
		DebugMode = (bool)constants.Element("DebugMode");
	}
}
