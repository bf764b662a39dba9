// Plays the engine's part for the game: builds the scene, runs frames at a fixed step as an
// Android player, and feeds the touches named in the arguments. Each argument is one touch:
//   NAME         the scene object of that name is pressed, held briefly and released
//   Escape       the back key
//   NAME.METHOD  the Android side answers the open dialog: METHOD is sent, with the dialog's tag,
//                to the object NAME (for instance maincontrol.pressedPositive)
// With no arguments it plays a short dig.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

static class Program
{
	static scene s;

	static void frames(int n)
	{
		for (int i = 0; i < n && !Application.quitted; i++) Engine.Step();
	}

	static void Main(string[] args)
	{
		Application.isEditor = false;
		Application.platform = RuntimePlatform.Android;
		Time.deltaTime = 1f / 30f;
		// A player who has bought the laser, the plasma gun and three rockets at the base (the
		// upgrade screen is not among these scripts).
		Global.upgrade_game[2] = 1;
		Global.upgrade_game[3] = 1;
		Global.upgrade_game[4] = 3;
		s = scene.build(7);
		frames(30);
		if (args.Length == 0) args = new string[] { "down", "down", "right", "right", "down" };
		int seen = AndroidJavaObject.calls.Count;
		Console.WriteLine("touch                   hero          energy storage score/money  level$ depth rival$ type  bridge");
		foreach (string a in args)
		{
			touch(a);
			var calls = AndroidJavaObject.calls.Skip(seen).Select(c => c.Key + (c.Value.Length > 0 ? "(" + string.Join(", ", c.Value) + ")" : ""));
			seen = AndroidJavaObject.calls.Count;
			Vector3 p = s.go[8].transform.position;
			Console.WriteLine("{0,-23} ({1,5:F2},{2,5:F2}) {3,6:F1} {4,7:F0} {5,-12} {6,6} {7,5} {8,6} {9,4}  {10}", a, p.x, p.y, s.lg.inter_energy,
				s.lg.inter_storage, s.go[30].GetComponent<TextMeshPro>().text, Global.num_monet_level, s.lg.inter_posmetrov, Global.num_monet_ai,
				s.main.type_game, string.Join("; ", calls));
			if (Application.quitted) { Console.WriteLine("Application.Quit"); break; }
		}
	}

	static void touch(string a)
	{
		if (a == "Escape")
		{
			Input.escapeHeld = true;
			frames(3);
			Input.escapeHeld = false;
			frames(3);
			return;
		}
		int dot = a.IndexOf('.');
		if (dot > 0)
		{
			var dialog = AndroidJavaObject.calls.LastOrDefault(c => c.Key.StartsWith("dialogBox"));
			string tag = dialog.Value == null ? "" : (string)dialog.Value[dialog.Value.Length - 1];
			s.named[a.Substring(0, dot)].SendMessage(a.Substring(dot + 1), tag);
			frames(120);
			return;
		}
		GameObject g;
		if (!s.named.TryGetValue(a, out g)) { Console.WriteLine("no object named " + a); return; }
		Input.mousePosition = g.transform.position - Camera.main.transform.position;
		Input.mouseHeld = true;
		frames(15);
		Input.mouseHeld = false;
		frames(30);
	}
}
