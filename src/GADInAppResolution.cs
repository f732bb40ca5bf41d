/// <summary>
/// Outcomes of an in-app purchase resolution, numbered from zero, success first.
/// </summary>
public enum GADInAppResolution
{
	RESOLUTION_SUCCESS,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED
}
