/*
 * Drives the game from text. It registers the scenes, loads the one named by the first argument
 * (default "level"), runs one frame, then reads standard input until it ends. Each non-blank line
 * is echoed after "> " and handed to Run, which advances frames through Host or sets input and
 * objects directly; "show" prints what is visible.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does Unity's part for the scripts. Loads the scene named on the command line, then
/// runs the commands read from standard input, one a line (see README.md).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// float.Parse and ToString follow the current culture, so with this setting "0.5" parses
		// and prints with a dot on any system.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "level");
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			Run(w);
		}
	}

	/// <summary>
	/// A malformed number throws FormatException, and a missing word throws
	/// IndexOutOfRangeException; neither is caught, so one bad command ends the program.
	/// </summary>
	static float F(string s) { return float.Parse(s); }

	static void Run(string[] w)
	{
		switch (w[0])
		{
		case "wait":
			Host.Wait(F(w[1]));
			break;
		case "touch":
			// Four numbers give two fingers, as in "touch 100 200 300 200"; fewer give one finger
			// and drop any second finger still down.
			if (w.Length >= 5) Host.Touch(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])));
			else Host.Touch(new Vector2(F(w[1]), F(w[2])));
			break;
		case "release":
			Host.Release();
			break;
		case "mouse":
			// Sets the mouse without running a frame, so scripts see the new position only on the
			// next frame.
			Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0);
			break;
		case "send":
			GameObject target = Host.Find(w[1]);
			int n;
			// A fourth word that parses as an integer is sent as int, anything else as float ("3"
			// against "0.5"); with no fourth word no argument is passed.
			if (target == null) Console.WriteLine("no active object " + w[1]);
			else if (w.Length < 4) target.SendMessage(w[2]);
			else if (int.TryParse(w[3], out n)) target.SendMessage(w[2], n);
			else target.SendMessage(w[2], F(w[3]));
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("unknown command " + w[0]);
			break;
		}
	}

	static string Path(Component c)
	{
		Transform parent = c.transform.parent;
		return parent != null ? parent.name + "/" + c.name : c.name;
	}

	/// <summary>What the screen would show.</summary>
	public static void Show()
	{
		Console.WriteLine("state: " + GameControl.GetGameState() + ", time " + Time.time.ToString("F2"));
		foreach (UILabel label in Host.FindAll<UILabel>())
			Console.WriteLine("label " + Path(label) + ": \"" + label.text + "\"");
		foreach (UISprite sprite in Host.FindAll<UISprite>())
			Console.WriteLine("sprite " + Path(sprite) + ": " + sprite.spriteName + " " + sprite.color + " width " + sprite.transform.localScale.x);
		foreach (UISlider slider in Host.FindAll<UISlider>())
			Console.WriteLine("slider " + slider.name + ": " + slider.sliderValue.ToString("F2"));
		foreach (VectorLine line in VectorLine.lines)
			if (line.active && line.drawn) Console.WriteLine("line " + line.name + ": " + (line.maxDrawIndex + 1) + " points");
		foreach (LineRenderer line in Host.FindAll<LineRenderer>())
			if (line.enabled) Console.WriteLine("line " + line.name + ": 2 points");
		foreach (BallInfo ball in Host.FindAll<BallInfo>())
			Console.WriteLine("ball " + ball.name + ": at " + ball.transform.position + ", screen " + (Vector2)Camera.main.WorldToScreenPoint(ball.transform.position));
		if (GUI.lastTexture != null) Console.WriteLine("cursor: " + GUI.lastTexture.name);
	}
}
