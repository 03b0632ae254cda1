using System.Globalization;
using UnityEngine;

// The host's part: builds the scene, runs its frames and feeds it the typed commands, one a line.
// PlayerPrefs are kept in a file beside the program, so the next run starts from them.
PlayerPrefs.Load(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
Scene.Build();
Host.Load();
Host.Frame();

string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try
	{
		Run(words.FirstOrDefault(), words.Length > 1 ? words[1] : string.Empty);
	}
	catch (Exception e) when (e is NullReferenceException || e is InvalidCastException || e is FormatException)
	{
		Console.WriteLine("no such button or number: " + line);
	}
}
PlayerPrefs.Save();

static void Run(string command, string argument)
{
	switch (command)
	{
		case null: break;
		case "tap": Scene.Tap(argument); break;
		case "swipe": Scene.Swipe(argument == "left" ? 1 : -1); break;
		case "tilt": Input.acceleration = new Vector3(float.Parse(argument, CultureInfo.InvariantCulture), 0, 0); Host.Frame(); break;
		case "wait": Host.Run(float.Parse(argument, CultureInfo.InvariantCulture)); break;
		case "back": Input.keysUp.Add(KeyCode.Escape); Host.Frame(); break;
		case "suspend": Host.Suspend(true); break;
		case "resume": Host.Suspend(false); break;
		case "screen": Console.WriteLine(Scene.Describe()); break;
		default: Console.WriteLine("commands: tap NAME, swipe left|right, tilt X, wait SECONDS, back, suspend, resume, screen"); break;
	}
}
