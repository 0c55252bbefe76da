// What Unity does around the scene: it loads it, runs the frames, and passes on the person's taps
// and keys; here they are typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Frames take their real time, so the clock the daily chest reads goes on with the game.
	/// </summary>
	public static bool realTime;

	public static void Start()
	{
		Engine.Load();
		Run(1f);
	}

	public static void Run(float _seconds)
	{
		for (float t = 0f; t < _seconds && !Application.quit; t += Time.deltaTime)
		{
			Engine.Frame();
			if (realTime)
			{
				Thread.Sleep((int)(Time.deltaTime * 1000f));
			}
		}
	}

	/// <summary>
	/// Clicks the active button of that name; false when there is none or it does not respond.
	/// </summary>
	public static bool Tap(string _name)
	{
		Button button = Engine.Active().Where(o => o.name == _name).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
		return button != null && button.Click();
	}

	/// <summary>
	/// tap NAME, key Escape or wait SECONDS; a tap or a key is followed by a second of frames for
	/// its effects. Returns what went wrong, or nothing.
	/// </summary>
	public static string Command(string _line)
	{
		string[] words = _line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1].Trim() : "";
		KeyCode key;
		float seconds;
		if (words[0] == "tap")
		{
			if (!Tap(argument))
			{
				return "nothing to tap at " + argument;
			}
			Run(1f);
		}
		else if (words[0] == "key" && Enum.TryParse(argument, out key))
		{
			Input.Press(key);
			Run(1f);
		}
		else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			Run(seconds);
		}
		else
		{
			return "commands: tap NAME, key Escape, wait SECONDS";
		}
		return "";
	}
}
