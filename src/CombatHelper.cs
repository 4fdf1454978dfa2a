namespace TheInfiniteBlack.Library {
	/// <summary>
	/// Damage formulas for player ships.
	/// </summary>
	public static class CombatHelper {

		/// <summary>
		/// Minimum damage of one hit. The base power is damage per second, so a hit deals the power
		/// times the seconds between shots, and fast and slow weapons of equal power deal the same
		/// damage over time. Example: power 10 at 3000 ms hits for 30; the unarmed power 1 at
		/// 5000 ms hits for 5.
		/// </summary>
		public static float getPlayerMinDamage(int basePower, int attackSpeedMS) {
			return basePower * (attackSpeedMS / 1000f);
		}
	}
}
