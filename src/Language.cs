/// <summary>
/// Language choices, where None is zero and so is the default value.
/// </summary>
public enum Language
{
	None,
	Korean,
	English,
	China,
	Deutsch,
	Francais,
	Italiano,
	Japan,
	Nederlands,
	Portugues,
	Russia,
	Spain
}
