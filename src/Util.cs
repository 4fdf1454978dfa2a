/*
 * String helpers: a timestamp format, Roman numerals for levels and a character filter.
 */
using System;
using System.Linq;
using System.Text;

namespace TheInfiniteBlack.Library {

	public static class Util {

		public const string TimeFormat = "MM/dd/yy H:mm:ss.fff";
		/// <summary>
		/// Formats the local time with TimeFormat.
		/// </summary>
		public static string Now => DateTime.Now.ToString(TimeFormat);

		public static readonly Encoding ASCII = Encoding.ASCII;
		public static string[] NUMERALS = { "0", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X", "XI", "XII", "XIII", "XIV", "XV", "XVI", "XVII", "XVIII", "XIX", "XX", "XXI", "XXII", "XXIII", "XXIV", "XXV", "XXVI", "XXVII", "XXVIII", "XXIX", "XXX" };

		/// <summary>
		/// Keeps only the allowed kinds of character: "ab 12!" with all three options gives "ab
		/// 12", and with numbers alone gives "12".
		/// </summary>
		public static string Regex(string str, bool numbers, bool letters, bool space) {
			if (numbers) {
				if (letters) {
					if (space) {
						return new string(str.Where(c => char.IsLetterOrDigit(c) || c == ' ').ToArray());
					}
					return new string(str.Where(char.IsLetterOrDigit).ToArray());
				}
				if (space) {
					return new string(str.Where(c => char.IsDigit(c) || c == ' ').ToArray());
				}
				return new string(str.Where(char.IsDigit).ToArray());
			} 
			if (letters) {
				if (space) {
					return new string(str.Where(c => char.IsLetter(c) || c == ' ').ToArray());
				}
				return new string(str.Where(char.IsLetter).ToArray());
			}

			// With neither numbers nor letters the result is empty, even when space is true.
			return string.Empty;
		}
	}
}
