/// <summary>
/// Same two delivery modes in upper case, with the same values 0 and 1.
/// </summary>
public enum GP_RTM_PackageType
{
	RELIABLE,
	UNRELIABLE
}
