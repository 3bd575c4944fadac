using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh world of the example's scenes and an empty PlayerPrefs store; what the
/// game writes to standard output is kept in Out. A test fails if a script threw.
/// </summary>
public abstract class World : IDisposable
{
	readonly TextWriter mConsole = Console.Out;
	protected readonly StringWriter Out = new StringWriter();

	protected World()
	{
		Host.Reset();
		PlayerPrefs.file = Path.GetTempFileName();
		GameControl.ballState = false;
		DataCenter.waitActiveWindow = string.Empty;
		Scenes.Register();
		Console.SetOut(Out);
	}

	public void Dispose()
	{
		Console.SetOut(mConsole);
		int exceptions = Host.exceptions;
		Host.Reset();
		File.Delete(PlayerPrefs.file);
		Assert.True(exceptions == 0, Out.ToString());
	}

	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Host.Frame();
	}

	protected static GameObject Obj(string name) { return Host.Find(name); }

	protected static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

	protected static GameState State { get { return GameControl.GetGameState(); } }

	protected static int Score { get { return int.Parse(Get<UILabel>("ScoreLabel").text); } }

	protected static GameObject Ball { get { return GameControl.GetCurBallObj(); } }

	protected static void WaitFor(GameState state)
	{
		for (int i = 0; i < 1800 && State != state; i++) Host.Frame();
		Assert.Equal(state, State);
	}

	/// <summary>Waits for the ball panel and clicks the ball of that index.</summary>
	protected static GameObject Choose(int index)
	{
		WaitFor(GameState.SelectBall);
		Obj("UIGame").SendMessage("OnBallClick", index);
		return Ball;
	}

	protected static Vector2 ScreenOf(Vector3 p) { return Camera.main.WorldToScreenPoint(p); }

	/// <summary>
	/// Drags from the current ball to the floor point behind it from which a shot rolls it to
	/// stopAt (a ball of drag 1 rolls 1.96 units for each unit of drag), holds, and lets go.
	/// </summary>
	protected static void Shoot(Vector3 stopAt)
	{
		Vector3 ball = Ball.transform.position;
		Vector3 drag = ball - (stopAt - ball) / 1.96f;
		Vector2 from = ScreenOf(ball);
		Host.Touch(from);
		Host.Touch(from + new Vector2(6, 6));
		Host.Touch(ScreenOf(new Vector3(drag.x, 0, drag.z)));
		Host.Wait(0.1f);
		Host.Release();
	}
}
