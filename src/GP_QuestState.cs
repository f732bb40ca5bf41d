/// <summary>
/// Quest states are numbered from one, running from upcoming 1 to failed 6.
/// </summary>
public enum GP_QuestState
{
	STATE_UPCOMING = 1,
	STATE_OPEN,
	STATE_ACCEPTED,
	STATE_COMPLETED,
	STATE_EXPIRED,
	STATE_FAILED
}
