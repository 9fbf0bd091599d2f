/// <summary>
/// Team strategies; DEFENCE is a second spelling of DEFENSE, with the same value.
/// </summary>
public enum StrategeEnum
{
	MEDIUM = 0,
	ATTACK,
	DEFENSE,
	DEFENCE = DEFENSE
}
