/// <summary>
/// An unlocked variant: its image key and its place in the thumb's full list.
/// </summary>
public class CGInformation
{
	public CGInformation(string tag, int index)
	{
		Tag = tag;
		Index = index;
	}

	public string Tag { get; private set; }
	public int Index { get; private set; }
}
