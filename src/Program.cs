using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes "startup" and "main", loads "startup" and runs the player loop on
/// the commands typed on standard input. Names given as arguments are components added to the
/// start-up scene, e.g. DeleteAllKeys.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		PlayerLoop.RegisterScene("startup", delegate { Scenes.BuildStartUp(args); });
		PlayerLoop.RegisterScene("main", Scenes.BuildMain);
		PlayerLoop.Run("startup", Console.In);
	}
}
