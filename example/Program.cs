// The host's part: puts the three scenes together from the game's prefabs, runs the frame loop and
// reads typed commands that stand in for the phone's touch screen and a keyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ELROREL.Core;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Boot();
		var console = new Commands(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && console.Execute(line))
		{
		}
	}
}

/// <summary>The three scenes, each as the few lines that put the project's prefabs together.</summary>
public static class Scenes
{
	public static void Boot()
	{
		Host.RegisterScene("boot", () =>
		{
			place("Game/Prefabs/GlobalRes");
			place("Game/Prefabs/UIManager");
			place("Game/Prefabs/EffectObjectPool");
			new GameObject("InitManager").AddComponent<InitManager>();
		});
		Host.RegisterScene("login", () => place("Game/Prefabs/LoginScene"));
		Host.RegisterScene("game", () =>
		{
			place("Game/Prefabs/GameManager");
			place("Game/Prefabs/RandomProp");
			place("Game/Prefabs/GameModule");
		});
		Host.LoadScene("boot");
	}

	static void place(string path)
	{
		var prefab = Host.LoadPrefab(path);
		UnityEngine.Object.Instantiate(prefab).name = prefab.name;
	}
}

/// <summary>Typed commands, one a line; time moves only while a command runs.</summary>
public class Commands
{
	private readonly TextWriter _out;

	public Commands(TextWriter output)
	{
		this._out = output;
	}

	/// <summary>Runs one command line; false once the player quits.</summary>
	public bool Execute(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		try
		{
			switch (words[0])
			{
				case "quit":
					return false;
				case "wait":
					Host.Run(number(words, 1, 0));
					break;
				case "tap":
					Host.Tap(find(words, 1));
					Host.Step();
					break;
				case "type":
					var input = find(words, 1).GetComponent<InputField>();
					input.text = string.Join(" ", words.Skip(2));
					input.onEndEdit.Invoke(input.text);
					Host.Step();
					break;
				case "key":
					var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
					Host.SetKey(key, true);
					Host.Run(Math.Max(number(words, 2, 0), Time.fixedDeltaTime));
					Host.SetKey(key, false);
					Host.Step();
					break;
				case "drag":
					drag(find(words, 1), new Vector2(number(words, 2, 0), number(words, 3, 0)), number(words, 4, 0.5f));
					break;
				case "friend":
					PhotonNetwork.SimulatePlayerJoin(words[1]);
					Host.Step();
					break;
				case "friend-leave":
					PhotonNetwork.SimulatePlayerLeave(words[1]);
					Host.Step();
					break;
				case "screen":
					this._out.Write(Screen());
					break;
				default:
					throw new ArgumentException("unknown command: " + words[0]);
			}
		}
		catch (Exception e) when (!(e is OutOfMemoryException))
		{
			this._out.WriteLine("error: " + e.Message);
		}
		return true;
	}

	/// <summary>Every active text and image as a player would see them, with their paths.</summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().OrderBy(path))
		{
			if (faded(t)) continue;
			var text = t.GetComponent<Text>();
			if (text != null && text.enabled) sb.AppendLine(path(t) + ": " + text.text);
			var input = t.GetComponent<InputField>();
			if (input != null) sb.AppendLine(path(t) + " <" + input.text + ">");
			var image = t.GetComponent<Image>();
			if (image != null && image.enabled) sb.AppendLine(path(t) + " [" + (image.sprite != null ? image.sprite.name : "image") + "]");
		}
		return sb.ToString();
	}

	/// <summary>The active object whose hierarchy path ends with the given one.</summary>
	public static GameObject Find(string end)
	{
		var found = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => ("/" + path(t)).EndsWith("/" + end)).ToList();
		if (found.Count == 0) throw new ArgumentException("not on screen: " + end);
		return found[found.Count - 1].gameObject;
	}

	static GameObject find(string[] words, int i)
	{
		if (words.Length <= i) throw new ArgumentException("a path is missing");
		return Find(words[i]);
	}

	static float number(string[] words, int i, float otherwise)
	{
		return words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : otherwise;
	}

	static string path(Transform t)
	{
		return t.parent == null ? t.name : path(t.parent) + "/" + t.name;
	}

	/// <summary>Under a canvas group faded out to nothing.</summary>
	static bool faded(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			var group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0) return true;
		}
		return false;
	}

	static void drag(GameObject go, Vector2 delta, float seconds)
	{
		var start = (Vector2)go.transform.position;
		Host.PointerDown(go, start);
		for (float s = 0; s < seconds; s += Time.fixedDeltaTime)
		{
			Host.PointerDrag(go, start + delta);
			Host.Step();
		}
		Host.PointerUp(go, start + delta);
		Host.Step();
	}
}
