/// <summary>
/// Declares an internal class with no members, fields or behavior at all.
/// </summary>
internal class EmptyType
{
}
