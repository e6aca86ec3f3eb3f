using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the example does (its scenes and typed commands) with saved data in a fresh
/// file, and keeps what the game printed.
/// </summary>
public class GameSession : IDisposable
{
	public readonly string prefsFile;
	public readonly StringWriter log = new StringWriter();
	private readonly Commands _commands;
	private readonly TextWriter _stdout = Console.Out;
	private readonly TextWriter _stderr = Console.Error;

	public GameSession()
	{
		this.prefsFile = Path.Combine(Path.GetTempPath(), "brawler-test-" + Guid.NewGuid().ToString("N") + ".json");
		Environment.SetEnvironmentVariable("BRAWLER_PREFS", this.prefsFile);
		UnityPurchasing.payForTest = false;
		MobileAds.failToLoadForTest = false;
		MobileAds.closeBeforeRewardForTest = false;
		Console.SetOut(this.log);
		Console.SetError(this.log);
		PhotonNetwork.ResetForTest();
		Host.Reset();
		Scenes.Boot();
		this._commands = new Commands(this.log);
	}

	/// <summary>Runs typed commands and returns what was printed while they ran.</summary>
	public string Run(params string[] lines)
	{
		int start = this.log.GetStringBuilder().Length;
		foreach (var line in lines)
		{
			this._commands.Execute(line);
		}
		return this.log.ToString().Substring(start);
	}

	/// <summary>Past the boot's stay time, into the menu.</summary>
	public GameSession ToMenu()
	{
		this.Run("wait 4");
		return this;
	}

	/// <summary>A quick match with the local hero spawned and past its debut.</summary>
	public GameSession ToMatch()
	{
		this.Run("wait 4", "tap but_StartGame", "wait 5");
		return this;
	}

	/// <summary>Boots the game again on the same saved data, as a restart of the app.</summary>
	public GameSession Restart()
	{
		PhotonNetwork.ResetForTest();
		Host.Reset();
		Scenes.Boot();
		return this;
	}

	public string Screen()
	{
		return Commands.Screen();
	}

	public T Find<T>(string path) where T : Component
	{
		return Commands.Find(path).GetComponent<T>();
	}

	public void Dispose()
	{
		Console.SetOut(this._stdout);
		Console.SetError(this._stderr);
		PhotonNetwork.ResetForTest();
		Host.Reset();
		File.Delete(this.prefsFile);
	}
}
