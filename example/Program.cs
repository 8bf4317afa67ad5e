// The host's part that Unity would play: it loads the gameplay scene with the saved level and taxi
// (the main menu's part, not in this code) and reads commands until standard input ends.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 1, args.Length > 1 ? int.Parse(args[1]) : 1);
		string line;
		while ((line = Console.ReadLine()) != null)
			Do(line);
	}

	public static void Start(int level, int taxi)
	{
		EngineHost.RegisterScene(1, GameplayScene.Build);
		PlayerPrefs.SetInt("CurrentLevel", level);
		PlayerPrefs.SetInt("CurrentTaxi", taxi);
		EngineHost.LoadScene(1);
	}

	/// <summary>wait S, show, send OBJECT MESSAGE [ARG], watched.</summary>
	public static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0])
		{
			case "wait":
				EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "show":
				Console.Write(EngineHost.Describe());
				break;
			case "watched":
				ConsoliAds.FinishRewardedVideo();
				break;
			case "send" when words.Length > 2:
				GameObject target = GameObject.Find(words[1]);
				if (target)
					target.SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
				else
					Console.WriteLine("No active object " + words[1]);
				break;
			default:
				Console.WriteLine("Commands: wait S, show, send OBJECT MESSAGE [ARG], watched");
				break;
		}
	}

	/// <summary>true/false, a number, or the object of that name (a trigger gets its Collider).</summary>
	static object Argument(string word)
	{
		if (bool.TryParse(word, out bool flag))
			return flag;
		if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
			return number;
		return EngineHost.Named(word);
	}
}
