/// <summary>
/// Connection states ordered by progress, from unconfigured 0 to connected 3.
/// </summary>
public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}
