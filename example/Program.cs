// The example does the host's part: it builds each scene's objects in code, as the game's Unity
// scenes would hold them, runs frames and takes typed commands, one a line, on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	static void Main()
	{
		// Each scene load prints its index; the loop then reads lines until Host.quit is set,
		// input ends or a line reads quit, and each reply already ends in its own newline.
		Host.SceneLoaded += index => Console.WriteLine("scene " + index);
		Start();
		string line;
		while(!Host.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(Execute(line));
		}
	}

	/// <summary>
	/// Registers the scene builders, loads scene 0 and runs the splash's frames until it hands over.
	/// </summary>
	public static void Start()
	{
		Scenes.Register();
		Host.Load(0);
		// The splash is stepped at most 30 frames while level 0 is still loaded, so a splash that
		// never hands over cannot stall startup.
		for(int i = 0; i < 30 && Host.loadedLevel == 0 && !Host.quit; i++)
		{
			Host.Step();
		}
	}

	/// <summary>
	/// Carries out one command and gives back what it prints.
	/// </summary>
	public static string Execute(string line)
	{
		// Runs of spaces are dropped, so an empty or blank line gives an empty reply.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
		{
			return "";
		}
		TouchController touch = Find<TouchController>();
		bool stick = words[0] == "move" || words[0] == "look";
		bool numeric = stick || words[0] == "wait";
		// wanted is how many words must follow the verb: two for move and look, one for wait,
		// click and fire, none otherwise; for move 1 -1 both values parse into numbers[0] and
		// numbers[1], while fire down only needs the word to exist. Words beyond wanted are
		// ignored.
		int wanted = stick ? 2 : numeric || words[0] == "click" || words[0] == "fire" ? 1 : 0;
		float[] numbers = new float[2];
		for(int i = 1; i <= wanted; i++)
		{
			// Invariant culture makes 0.5 parse as a half whatever the machine's locale.
			if(i >= words.Length || (numeric && !float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1])))
			{
				return "unknown command: " + line + "\n";
			}
		}
		// Arguments are checked first, so a malformed stick command reports unknown command even
		// where no touch controls exist.
		if(touch == null && (stick || words[0] == "fire"))
		{
			return "no touch controls here\n";
		}
		switch(words[0])
		{
			case "click":
				return Click(words[1]);
			case "key":
				// Every key command presses Escape, whatever word follows it.
				Host.PressKey(KeyCode.Escape);
				Host.Step();
				return "";
			case "tap":
				Host.Tap();
				Host.Step();
				return "";
			case "wait":
				Host.Run(numbers[0]);
				return "";
			case "show":
				return Show();
			case "move":
				touch.SetAxis("Horizontal", numbers[0]);
				touch.SetAxis("Vertical", numbers[1]);
				return "";
			case "look":
				touch.SetAxis("Mouse X", numbers[0]);
				touch.SetAxis("Mouse Y", numbers[1]);
				return "";
			case "fire":
				// Any word other than down releases the button.
				if(words[1] == "down")
				{
					touch.PressButton("FireButton");
				}
				else
				{
					touch.ReleaseButton("FireButton");
				}
				return "";
		}
		return "unknown command: " + line + "\n";
	}

	/// <summary>
	/// A press of the on-screen button wired to that public method, then a frame.
	/// </summary>
	public static string Click(string method)
	{
		// Objects are searched in Host.Objects order with no check of active or enabled state, and
		// only the first behaviour with a public parameterless method of that name is invoked.
		foreach(GameObject go in Host.Objects)
		{
			foreach(MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
				if(m != null)
				{
					m.Invoke(b, null);
					Host.Step();
					return "";
				}
			}
		}
		return "no button " + method + " here\n";
	}

	/// <summary>
	/// Returns the first component of that type in object order, active or not, or null.
	/// </summary>
	public static T Find<T>() where T : Component
	{
		foreach(GameObject go in Host.Objects)
		{
			T c = go.GetComponent<T>();
			if(c != null)
			{
				return c;
			}
		}
		return null;
	}

	static string Show()
	{
		StringBuilder s = new StringBuilder();
		List<string> names = new List<string>();
		List<int> counts = new List<int>();
		foreach(GameObject go in Host.Objects)
		{
			if(!go.activeInHierarchy)
			{
				continue;
			}
			UILabel label = go.GetComponent<UILabel>();
			string entry = label == null ? go.name : go.name + " \"" + label.text + "\"";
			// Only neighbouring duplicates merge: three Animal objects in a row show as Animal x3,
			// but two that are separated by another object stay two entries.
			if(names.Count > 0 && names[names.Count - 1] == entry)
			{
				counts[counts.Count - 1]++;
				continue;
			}
			names.Add(entry);
			counts.Add(1);
		}
		for(int i = 0; i < names.Count; i++)
		{
			names[i] += counts[i] > 1 ? " x" + counts[i] : "";
		}
		s.Append("scene " + Host.loadedLevel + "\nobjects: " + string.Join(", ", names) + "\ninfo:");
		// GetValue is called with a null target, which reads static fields.
		foreach(FieldInfo f in typeof(GlobalInfo.MainGameInfo).GetFields())
		{
			s.Append(" " + f.Name + "=" + Format(f.GetValue(null)));
		}
		s.Append("\nvolume: " + Format(AudioListener.volume) + "\n");
		List<string> sounds = new List<string>();
		// This second pass covers inactive objects too, and each AudioSource's played list is
		// emptied as it is read, so the sounds line lists only what played since the previous
		// Show.
		foreach(GameObject go in Host.Objects)
		{
			UnityEngine.UI.Image image = go.GetComponent<UnityEngine.UI.Image>();
			if(image != null)
			{
				s.Append("image " + go.name + ": " + (image.sprite == null ? "none" : image.sprite.name) + "\n");
			}
			AudioSource audio = go.GetComponent<AudioSource>();
			if(audio != null)
			{
				sounds.AddRange(audio.played);
				audio.played.Clear();
			}
			Animator animator = go.GetComponent<Animator>();
			if(animator != null)
			{
				s.Append("animator " + go.name + ":");
				foreach(KeyValuePair<string, object> v in animator.values)
				{
					s.Append(" " + v.Key + "=" + Format(v.Value));
				}
				s.Append("\n");
			}
			Rigidbody body = go.GetComponent<Rigidbody>();
			if(go.activeInHierarchy && (go.CompareTag("AIPlayer") || body != null))
			{
				Animation clip = go.GetComponent<Animation>();
				s.Append(go.name + " at " + go.transform.position);
				s.Append(clip == null ? "" : " playing " + clip.playing);
				s.Append(body == null ? "" : " velocity " + body.velocity);
				s.Append("\n");
			}
		}
		s.Append("sounds: " + string.Join(", ", sounds) + "\n");
		return s.ToString();
	}

	static string Format(object value)
	{
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
