/*
 * Reads the two jewel numbers once, on the first use of Instance, from the constants element of
 * the settings resource. A missing element makes its int cast throw, so Instance then fails and
 * tries again on the next use.
 */
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The jewel rules from the "settings" resource.
/// </summary>
public class TaltalioConstants
{
	static TaltalioConstants instance;
	public static TaltalioConstants Instance
	{
		get { return instance ?? (instance = new TaltalioConstants()); }
	}

	public readonly int RequiredJewelToNextChapter;
	public readonly int DailyJewelRecoverLimit;

	TaltalioConstants()
	{
		var constants = XDocument.Parse(Resources.Load<TextAsset>("settings").text).Root.Element("constants");
		RequiredJewelToNextChapter = (int)constants.Element("RequiredJewelToNextChapter");
		DailyJewelRecoverLimit = (int)constants.Element("DailyJewelRecoverLimit");
	}
}
