/// <summary>
/// Enums for achievement state and type, leaderboard time span and collection, connection state,
/// game request type, log level and app state status codes.
/// </summary>
public enum GPAchievementState {
	STATE_UNLOCKED = 0, 
	STATE_REVEALED = 1, 
	STATE_HIDDEN = 2, 
}

public enum GPAchievementType {
	TYPE_STANDARD = 0, 
	TYPE_INCREMENTAL = 1, 
}

/// <summary>
/// Members are declared in reverse value order, so ALL_TIME is 2 and TODAY is 0.
/// </summary>
public enum GPBoardTimeSpan {
	// 全期間
	ALL_TIME = 2, 
	// ウィークリー
	WEEK = 1, 
	// デイリー
	TODAY = 0, 
}

public enum GPCollectionType {
	// 世界中から取得
	GLOBAL = 0, 
	// フレンドリストから取得
	FRIENDS = 1, 
}

public enum GPConnectionState {
	STATE_UNCONFIGURED = 0, 
	STATE_DISCONNECTED = 1, 
	STATE_CONNECTING = 2, 
	STATE_CONNECTED = 3, 
}

/// <summary>
/// Request types start at 1, so a zero value matches no named member.
/// </summary>
public enum GPGameRequestType {
	TYPE_GIFT = 1, 
	TYPE_WISH = 2, 
}

public enum GPLogLevel {
	VERBOSE = 0, 
	INFO = 1, 
	WARNING = 2, 
	ERROR = 3, 
}

public enum GP_AppStateStatusCodes {
	// 成功
	STATUS_OK = 0, 
	// クライアント内部エラー
	STATUS_INTERNAL_ERROR = 1, 
	STATUS_CLIENT_RECONNECT_REQUIRED = 2, 
	// 格納データは古いですが、参照しています
	STATUS_NETWORK_ERROR_STALE_DATA = 3, 
	// 格納データが無いです
	STATUS_NETWORK_ERROR_NO_DATA = 4, 
	// ネットワーク再接続などにより保存等をキャンセル
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5, 
	// ネットワークエラー
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6, 
	// 引数バグ
	STATUS_DEVELOPER_ERROR = 7, 
	/// <summary>
	/// Codes jump from 7 to 14 and then into the 2000 range, and casting an unlisted integer gives
	/// an unnamed value rather than an error.
	/// </summary>
	STATUS_INTERRUPTED = 14, 
	STATUS_TIMEOUT = 15, 
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000, 
	STATUS_WRITE_SIZE_EXCEEDED = 2001, 
	STATUS_STATE_KEY_NOT_FOUND = 2002, 
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003, 
}
