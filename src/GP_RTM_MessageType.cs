/// <summary>
/// Real-time message delivery modes: reliable is 0 and unreliable 1.
/// </summary>
public enum GP_RTM_MessageType
{
	Reliable,
	Unreliable
}
