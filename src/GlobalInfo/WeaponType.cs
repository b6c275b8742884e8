namespace GlobalInfo
{
	/// <summary>
	/// The weapons the scripts name. Only M4 and Aoc are switched to in play.
	/// </summary>
	public enum WeaponType
	{
		M4,
		Ak47,
		Aoc,
		White_Eage,
		Grenade,
		RPG,
		Gattling
	}
}
