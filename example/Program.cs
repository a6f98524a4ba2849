using System;
using System.Globalization;
using UnityEngine;

// The start: builds scene 0, then reads input events from standard input, one a line, and runs frames
// after each. Events: tap, back, click NAME, wait SECONDS.
Scenes.Start();
Engine.Step();
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
	string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
	string argument = words.Length > 1 ? words[1] : string.Empty;
	switch (words.Length > 0 ? words[0] : string.Empty)
	{
		case "tap":
			Engine.Tap();
			Engine.Step();
			break;
		case "back":
			Engine.Press(KeyCode.Escape);
			Engine.Step();
			break;
		case "click":
			if (!Scenes.Click(argument))
			{
				Console.WriteLine($"no button {argument} on screen");
			}
			Engine.Step();
			break;
		case "wait":
			if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			{
				Engine.Run(seconds);
			}
			else
			{
				Console.WriteLine($"wait needs seconds: {line}");
			}
			break;
		default:
			Console.WriteLine($"unknown event: {line}");
			break;
	}
}
