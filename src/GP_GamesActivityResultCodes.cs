/// <summary>
/// Shares -1, 0 and 1 with Android results. Game-specific results then run consecutively from 10001
/// to 10008.
/// </summary>
public enum GP_GamesActivityResultCodes
{
	RESULT_OK = -1,
	RESULT_CANCELED,
	RESULT_FIRST_USER = 1,
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED,
	RESULT_LICENSE_FAILED,
	RESULT_APP_MISCONFIGURED,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE,
	RESULT_SEND_REQUEST_FAILED,
	RESULT_INVALID_ROOM
}
