using System;

namespace Toolset.CommandLine
{
	public static class ComandLineArgumentsParser
	{
		/// <summary>
		/// The process's own arguments unless the start or a test sets others.
		/// </summary>
		public static string[] Arguments { get; set; } = Environment.GetCommandLineArgs();

		/// <summary>
		/// A parameter is given on the command line as "-name".
		/// </summary>
		public static bool HasParameter(string name)
		{
			return Array.IndexOf(Arguments, "-" + name) >= 0;
		}
	}
}
