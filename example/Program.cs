using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The host: plays as the Unity editor, builds the scene and runs the frame loop for a bounded
	/// time (--seconds N, default 6); the engine stand-in prints the game's log.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			float seconds = 6.0f;
			for (int i = 0; i < args.Length - 1; i++)
			{
				if (args[i] == "--seconds")
				{
					seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
				}
			}

			Application.isEditor = true;

			Scene.Build();
			EngineHost.Run(seconds);

			Console.WriteLine(string.Format("[Example] {0:f1} s run, stage : {1}", seconds, StageManager.Inst.currStage));
			return 0;
		}
	}
}
