/// <summary>
/// Enums for a license check result, the annotation style of a plus button, and the size of a plus
/// button.
/// </summary>
public enum AN_LicenseRequestResult {
	RESULT_LICENSED = 0, 
	RESULT_RETRY = 1, 
	RESULT_NOT_LICENSED = 2, 
	/// <summary>
	/// Values run without gaps from 0 to 9, and the ERROR_ names begin at 3.
	/// </summary>
	ERROR_CHECK_IN_PROGRESS = 3, 
	ERROR_INVALID_PACKAGE_NAME = 4, 
	ERROR_INVALID_PUBLIC_KEY = 5, 
	ERROR_MISSING_PERMISSION = 6, 
	ERROR_NON_MATCHING_UID = 7, 
	ERROR_NOT_MARKET_MANAGED = 8, 
	ERROR_UNKNOWN = 9, 
}

public enum AN_PlusBtnAnnotation {
	ANNOTATION_NONE = 0, 
	ANNOTATION_BUBBLE = 1, 
	ANNOTATION_INLINE = 2, 
}

public enum AN_PlusBtnSize {
	SIZE_SMALL = 0, 
	SIZE_MEDIUM = 1, 
	SIZE_TALL = 2, 
	SIZE_STANDARD = 3, 
}
