// The start: plays the engine's part. It loads Splash, then reads commands, one a line, until
// `quit`, the end of input or the game quitting; like the engine, it saves on quitting.
using System;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Runner.Start(args);
			string line;
			while ((line = Console.ReadLine()) != null && Runner.Command(line)) { }
			if (!UnityEngine.Application.quitRequested) UnityEngine.Application.Quit();
		}
	}
}
