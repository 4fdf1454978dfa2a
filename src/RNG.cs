/*
 * Random helpers that all draw from one shared Random instance.
 */
using System;

namespace TheInfiniteBlack.Library {

    public static class RNG {

		public static readonly Random R = new Random();

		/// <summary>
		/// Returns 0 through 7.
		/// </summary>
		public static sbyte RandomDirection() => (sbyte) R.Next(8);
		
		/// <summary>
		/// Results lie in [0, 100); with a bonus of 20 the other overload gives [0, 120).
		/// </summary>
		public static float d100() => (float) (R.NextDouble()*100);
		
		public static float d100(float bonus) => (float) (R.NextDouble()*(100+bonus));

		public static float dX(float value) => (float) (R.NextDouble()*value);
	}
}
