/// <summary>
/// Log levels ordered by severity, from verbose 0 to error 3.
/// </summary>
public enum GPLogLevel
{
	VERBOSE,
	INFO,
	WARNING,
	ERROR
}
