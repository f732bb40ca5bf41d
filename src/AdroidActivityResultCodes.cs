/// <summary>
/// Mirrors Android activity results: OK is -1, canceled 0, first user code 1.
/// </summary>
public enum AdroidActivityResultCodes
{
	RESULT_OK = -1,
	RESULT_CANCELED,
	RESULT_FIRST_USER = 1
}
