/// <summary>
/// Scope of a collection query: global is 0 and friends 1.
/// </summary>
public enum GPCollectionType
{
	GLOBAL,
	FRIENDS
}
