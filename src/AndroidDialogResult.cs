/// <summary>
/// Possible dialog outcomes, with implicit values from YES as 0 to CLOSED as 5.
/// </summary>
public enum AndroidDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}
