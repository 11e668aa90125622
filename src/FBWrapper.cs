/// <summary>
/// Enums for app request action, request state and profile image size.
/// </summary>
public enum FBAppRequestActionType {
	Send = 0, 
	AskFor = 1, 
	Turn = 2, 
	/// <summary>
	/// Undefined takes the implicit value 3, after Turn.
	/// </summary>
	Undefined, 
}

public enum FBAppRequestState {
	Pending = 0, 
	Deleted = 1, 
}

public enum FacebookProfileImageSize {
	large = 0, 
	normal = 1, 
	small = 2, 
	square = 3, 
}
