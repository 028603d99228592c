/// <summary>
/// Lists the selectable levels, with none as the default zero value.
/// </summary>
public enum HouseRacersLevels
{
	none,
	Pool,
	Garden,
	Attic,
	LivingRoom,
	Hills,
	Race2,
	Bonus
};
