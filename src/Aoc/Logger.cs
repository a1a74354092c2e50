/*
 * Writes log lines that carry the time with milliseconds, a five-character level tag and the
 * message. Each line goes to Trace, and also to standard error when AOC_LOG is non-empty.
 */
using System;
using System.Diagnostics;

namespace Aoc
{
	/// <summary>Program log: timestamped lines to Trace (and stderr when AOC_LOG is set).</summary>
	public static class Logger
	{
		static readonly object s_Lock = new object();
		/// <summary>
		/// The variable is read once, when the class initializes, so setting it later has no
		/// effect.
		/// </summary>
		static readonly bool s_Console = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("AOC_LOG"));

		static void Write(string level, string format, object[] args)
		{
			string msg;
			// Without args the format is used verbatim, so braces in it are never parsed. A
			// malformed format logs the text followed by the args joined.
			try { msg = args == null || args.Length == 0 ? format : string.Format(format, args); }
			catch (FormatException) { msg = format + " " + string.Join(", ", args); }
			string line = DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + " " + msg;
			// Holding the lock keeps lines from different threads in the same order in both
			// outputs.
			lock (s_Lock)
			{
				Trace.WriteLine(line);
				if (s_Console) Console.Error.WriteLine(line);
			}
		}

		public static void WriteError(string format, params object[] args) { Write("ERROR", format, args); }
		public static void WriteWarning(string format, params object[] args) { Write("WARN ", format, args); }
		public static void WriteInfo(string format, params object[] args) { Write("INFO ", format, args); }
		public static void WriteVerbose(string format, params object[] args) { Write("VERB ", format, args); }
		public static void WriteLine(string format, params object[] args) { Write("     ", format, args); }
		public static void WriteException(Exception ex, string message = null)
		{
			// The message goes in as an argument rather than as the format, so braces in it or in
			// the exception text are not parsed.
			Write("EXCPT", "{0}{1}", new object[] { message == null ? "" : message + ": ", ex });
		}
	}
}
