/// <summary>
/// Languages Localization chooses from; English selects EngBody, any other RuBody.
/// </summary>
public enum stringFormatLang
{
	English,
	Russian
}
