using System.Text.RegularExpressions;

namespace TheInfiniteBlack.Library {
	/// <summary>
	/// Masks a short list of swear words in chat text.
	/// </summary>
	public static class ProfanityFilter {

		private static readonly string[] Words = {
			"fuck", "fucker", "fucking", "shit", "bitch", "cunt", "asshole", "bastard", "piss", "whore"
		};

		private static readonly Regex Pattern = new Regex(@"\b(" + string.Join("|", Words) + @")\b",
			RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

		/// <summary>
		/// Replaces each listed word, matched case-insensitively as a whole word, with asterisks of
		/// the same length. Everything else is returned unchanged; null or empty text as is.
		/// </summary>
		public static string Clean(string text) {
			if (string.IsNullOrEmpty(text))
				return text;
			return Pattern.Replace(text, m => new string('*', m.Length));
		}
	}
}
