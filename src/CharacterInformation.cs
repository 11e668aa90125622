using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The characters of the "characters" resource; a route's scenario id holds its character's identity.
/// </summary>
public class CharacterInformation
{
	static CharacterInformation instance;
	public static CharacterInformation Instance
	{
		get { return instance ?? (instance = new CharacterInformation()); }
	}

	readonly string[] identities;

	CharacterInformation()
	{
		identities = XDocument.Parse(Resources.Load<TextAsset>("characters").text).Descendants("character")
			.Select(c => c.Attribute("identity").Value).ToArray();
	}

	public bool CheckRouteIsCommon(string scenarioId)
	{
		return IndexOfCharacterWithIdentity(scenarioId) < 0;
	}

	/// <summary>
	/// The index of the character whose identity is in the id, or -1.
	/// </summary>
	public int IndexOfCharacterWithIdentity(string scenarioId)
	{
		return System.Array.FindIndex(identities, identity => scenarioId.Contains(identity));
	}
}
