using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh run of the example, as the program starts, with the game's shared
/// state back at its first values.
/// </summary>
static class Play
{
	static readonly Dictionary<FieldInfo, object> firstValues = typeof(GlobalInfo.MainGameInfo).GetFields().ToDictionary(f => f, f => f.GetValue(null));

	public static void Begin(int scene = 1)
	{
		foreach(KeyValuePair<FieldInfo, object> f in firstValues)
		{
			f.Key.SetValue(null, f.Value);
		}
		Host.Reset();
		Program.Start();
		if(scene != 1)
		{
			Host.Load(scene);
			Host.Step();
		}
	}

	/// <summary>
	/// The mission of that index, loaded through the loading scene; a tap skips its briefing.
	/// </summary>
	public static GameManager Mission(int index, bool skip = true)
	{
		Begin();
		GlobalInfo.MainGameInfo.currentMission = index;
		Host.Load(3);
		Host.Step();
		Host.Run(0.1f);
		if(skip)
		{
			Do("tap");
		}
		return Program.Find<GameManager>();
	}

	public static Animator Animator { get { return Object("Player").GetComponent<Animator>(); } }

	public static int Count(string name)
	{
		return Host.Objects.Count(o => o.name == name);
	}

	/// <summary>
	/// The object of that name, an active one first.
	/// </summary>
	public static GameObject Object(string name)
	{
		return Host.Objects.OrderBy(o => !o.activeInHierarchy).First(o => o.name == name);
	}

	public static void Do(params string[] commands)
	{
		foreach(string command in commands)
		{
			Program.Execute(command);
		}
	}

	/// <summary>
	/// The names of every sound played in the loaded scene so far.
	/// </summary>
	public static List<string> Sounds()
	{
		return Host.Objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null).SelectMany(a => a.played).ToList();
	}
}
