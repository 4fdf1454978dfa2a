using System;

namespace TheInfiniteBlack.Library {
	/// <summary>
	/// Writes one line per message to the standard error stream: time, level, source type, method
	/// and message.
	/// </summary>
	public static class Log {
		/// <summary>When false (the default), D writes nothing.</summary>
		public static bool Debug { get; set; }

		public static void D(object source, string method, string message) {
			if (Debug)
				Write("D", source, method, message);
		}
		public static void I(object source, string method, string message) {
			Write("I", source, method, message);
		}
		public static void E(object source, string method, Exception x) {
			Write("E", source, method, x.Message);
		}

		private static void Write(string level, object source, string method, string message) {
			Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + " " +
				(source == null ? "-" : source.GetType().Name) + "." + method + ": " + message);
		}
	}
}
