/// <summary>
/// Banner ad sizes, numbered from one, so zero matches no member.
/// </summary>
public enum GADBannerSize
{
	BANNER = 1,
	SMART_BANNER,
	FULL_BANNER,
	LEADERBOARD,
	MEDIUM_RECTANGLE
}
