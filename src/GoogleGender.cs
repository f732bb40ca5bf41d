/// <summary>
/// Gender values, where Unknown is zero and therefore the default.
/// </summary>
public enum GoogleGender
{
	Unknown,
	Male,
	Female
}
