/*
 * Drives the title screen's sign-up dialog against a real HTTP server on a loopback port. xUnit
 * builds a new instance for every test, so the constructor starts the server, points the game at
 * it through GAME_SERVER_URL and opens the dialog, and Dispose closes the server and restores the
 * variable. SignUp fills in the form and submits it, then Until steps the game until the expected
 * outcome appears. The tests cover a new and a taken ID, running out of retries with the server
 * down, and an empty ID.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Achievements;
using UnityEngine;
using Xunit;

public class SignupTests : IDisposable
{
	/// <summary>
	/// Read when the object is built, so Dispose can put back whatever value was there before.
	/// </summary>
	readonly string savedUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
	readonly string url;
	HttpListener server;

	// The server stand-in on a free loopback port, then launch to the title's sign-up dialog.
	public SignupTests()
	{
		// Port 0 lets the operating system pick a free port; the probe only learns that number and
		// is stopped so the server can bind it.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		server = GameServer.Program.Start(url);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
		World.Fresh();
		World.Load("Loader");
		// Three seconds lets the Loader reach the title scene before the sign-up button is
		// pressed.
		World.Run("wait 3", "call TitleSceneManager OnClickSignup");
	}

	public void Dispose()
	{
		server.Close();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", savedUrl);
	}

	static void SignUp(string id, Func<bool> answered)
	{
		World.Run("type idInput " + id, "type passwordInput pw1", "type passwordConfirmInput pw1", "call SignupDialog OnClickUserSignupConfirm");
		Until(answered);
	}

	static void Until(Func<bool> answered)
	{
		// Polls for at most 50 steps of 0.1 s, about 5 s of game time, and returns quietly on
		// timeout, so the caller's asserts report the failure.
		for (int i = 0; i < 50 && !answered(); i++)
			World.Run("wait 0.1");
	}

	[Fact]
	public void NewIdSignsUpAndATakenIdGetsTheServersMessage()
	{
		SignUp("abc", () => Engine.LoadedScene == "MainScene");
		Assert.Equal("MainScene", Engine.LoadedScene);
		Assert.Equal("abc", GameManager.Instance.UserData.User.id);

		World.Load("TitleScene");
		World.Run("call TitleSceneManager OnClickSignup");
		SignUp("abc", () => MessageBox.Instance.IsOpened);
		Assert.Equal("TitleScene", Engine.LoadedScene);
		Assert.Equal("This ID is already in use.", MessageBox.Instance.textLabel.text);
	}

	[Fact]
	public void WhenTheRetriesRunOutYesSendsTheSignUpAgainAndNoDropsIt()
	{
		// With the server closed, the request fails until the retries run out and the retry prompt
		// opens; the server is restarted before Yes, so the resent sign-up succeeds.
		server.Close();
		SignUp("neo", () => MessageBox.Instance.IsOpened);
		Assert.Equal("Could not reach the server.\nTry again?", MessageBox.Instance.textLabel.text);
		server = GameServer.Program.Start(url);
		World.Run("call MessageBox OnClickYes");
		Until(() => Engine.LoadedScene == "MainScene");
		Assert.Equal("neo", GameManager.Instance.UserData.User.id);

		server.Close();
		World.Load("TitleScene");
		World.Run("call TitleSceneManager OnClickSignup");
		SignUp("trinity", () => MessageBox.Instance.IsOpened);
		// No drops "trinity", so after the restart the account that signs up and is loaded is
		// "morpheus".
		World.Run("call MessageBox OnClickNo");
		server = GameServer.Program.Start(url);
		SignUp("morpheus", () => Engine.LoadedScene == "MainScene");
		Assert.Equal("morpheus", GameManager.Instance.UserData.User.id);
	}

	[Fact]
	public void EmptyIdShowsItsMessageAndSendsNothing()
	{
		// With no ID typed, the dialog's message appears, and the log contains no "WebService
		// Request", showing that nothing was sent.
		string log = World.Logged("type passwordInput pw1", "type passwordConfirmInput pw1", "call SignupDialog OnClickUserSignupConfirm", "wait 0.5");
		Assert.Equal("[ID]를 입력해 주세요.", MessageBox.Instance.textLabel.text);
		Assert.DoesNotContain("WebService Request", log);
	}
}
