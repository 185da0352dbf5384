// Stands in for the servers' access log: one line per request on standard output.
using System;

namespace GameServer
{
	public static class Log
	{
		static readonly object sync = new object();

		public static void Line(string text)
		{
			lock (sync)
			{
				Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
			}
		}
	}
}
