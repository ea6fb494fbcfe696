// The host program: builds the scene named on the command line, then runs the commands read from standard input.
using System;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Without a scene name it lists the known scenes and exits with 1.
			if (args.Length == 0)
			{
				Console.WriteLine("usage: dotnet run --project example -- SCENE   (" + string.Join(", ", Scenes.names) + ")");
				return 1;
			}
			Scenes.Start(args[0]);
			string line;
			while ((line = Console.ReadLine()) != null) Commands.Run(line);
			return 0;
		}
	}
}
