using System;
using System.IO;

namespace Example
{
	// Starts the game at the title and reads typed commands from standard input, one per line.
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = "data";
			string lang = "ja";
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data")
				{
					data = args[++i];
				}
				else if (args[i] == "--lang")
				{
					lang = args[++i];
				}
			}
			Game.Start(Path.GetFullPath(data), lang);
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				if (!Game.Command(line))
				{
					break;
				}
			}
			return 0;
		}
	}
}
