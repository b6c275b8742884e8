using System;

public static partial class Scenes
{
	static void Mission()
	{
		Console.WriteLine("scene 4 is not built yet");
	}
}
