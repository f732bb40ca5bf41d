/// <summary>
/// Game request kinds start at one: gift 1, wish 2.
/// </summary>
public enum GPGameRequestType
{
	TYPE_GIFT = 1,
	TYPE_WISH
}
