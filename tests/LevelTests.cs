/*
 * Plays whole levels through World's helpers: each test loads a scene by name, picks balls, shoots
 * them at points, runs simulated time until a game state is reached, and checks the state, the
 * score, scene objects and the sound lines written to Out. The expected scores are 700 for each
 * hole, a 10000 bonus on the win and a struck ball's own score, and a third ball shot wide ends in
 * GameFail. The tutorial test subscribes to a static GameControl event and must unsubscribe in
 * finally.
 */
using UnityEngine;
using Xunit;

/// <summary>A level, the tutorial, the balls, the aim and the trail.</summary>
public class LevelTests : World
{
	static readonly Vector3 Hole1 = new Vector3(0, 0.5f, 0), Hole2 = new Vector3(6, 0.5f, 0);

	[Fact]
	public void ChosenBallIsShotIntoAHoleAndScores()
	{
		Load("level");
		GameObject ball = Choose(0);
		Assert.Equal(GameState.GameBegin, State);
		Assert.Equal(new Vector3(-8, 0.5f, 0), ball.transform.position);
		// Sending OnBallClick with 1 after Choose(0) must not replace Ball, so the same object
		// stays current.
		Obj("UIGame").SendMessage("OnBallClick", 1);
		Assert.Same(ball, Ball);

		Shoot(Hole1);
		Assert.Equal(GameState.BallRun, State);
		Assert.Contains("sound: fashe", Out.ToString());
		WaitFor(GameState.CameraAnim);
		Assert.Equal(700, Score);
		Assert.Contains("sound: jindong", Out.ToString());
		WaitFor(GameState.SelectBall);
		Assert.True(Obj("BallPanel").activeSelf);
	}

	[Fact]
	public void AHoleScoresOnlyABallAtRestWithinItsRadiusAndOnlyOnce_TheLastBallOutFails()
	{
		Load("level");
		Choose(0);
		// The test aims 1.3 units short of Hole2 on x and expects that shot to score nothing.
		Shoot(Hole2 - new Vector3(1.3f, 0, 0));
		WaitFor(GameState.CameraAnim);
		Assert.Equal(0, Score);
		Choose(1);
		Shoot(Hole1);
		WaitFor(GameState.CameraAnim);
		Assert.Equal(700, Score);
		Choose(2);
		Shoot(new Vector3(-8, 0.5f, -6));
		WaitFor(GameState.GameFail);
		Assert.Equal(700, Score);
		Assert.Contains("sound: fail", Out.ToString());
	}

	[Fact]
	public void AllHolesWinWithTenThousandForEachUnusedBall()
	{
		Load("level");
		Choose(0);
		Shoot(Hole2);
		WaitFor(GameState.CameraAnim);
		Choose(1);
		Shoot(Hole1);
		WaitFor(GameState.GameWin);
		// Two holes at 700 each plus one 10000 bonus gives 1400 + 10000 = 11400, and the third
		// ball is never shot.
		Assert.Equal(700 + 700 + 10000, Score);
		Assert.Contains("sound: win", Out.ToString());
	}

	[Fact]
	public void ADragOfATenthOrLessShootsNothing_PowerIsClampedAtAThousand()
	{
		Load("level");
		Choose(0);
		// A 0.19-unit drag must leave the state at GameBegin even after half a second, while the
		// 30-unit drag below starts BallRun at once.
		Shoot(Ball.transform.position + new Vector3(0.19f, 0, 0));
		Host.Wait(0.5f);
		Assert.Equal(GameState.GameBegin, State);
		Shoot(Ball.transform.position + new Vector3(30, 0, 0));
		Assert.Equal(GameState.BallRun, State);
		Host.Wait(0.05f);
		// Even a 30-unit drag yields no more than about 20 in x, the cap that the test name ties
		// to a power of a thousand.
		Assert.InRange(Ball.rigidbody.velocity.x, 19, 20.01f);
	}

	[Fact]
	public void PauseStopsAimingAndShootingUntilUnpaused()
	{
		Load("level");
		Choose(0);
		Obj("UIGame").SendMessage("OnPauseClick");
		// OnPauseClick toggles timeScale, giving 0 after the first click and 1 after the second.
		Assert.Equal(0, Time.timeScale);
		Shoot(Hole1);
		Assert.Equal(GameState.GameBegin, State);
		Assert.Equal(0, Get<UISlider>("VigorBar").sliderValue);
		Obj("UIGame").SendMessage("OnPauseClick");
		Assert.Equal(1, Time.timeScale);
		Shoot(Hole1);
		Assert.Equal(GameState.BallRun, State);
	}

	[Fact]
	public void TutorialStepsComeByThemselvesAdvanceOnClearingTheHolesReplayOtherwiseAndEndInAWin()
	{
		string steps = "";
		// Each step event appends "cur/max ", so the string records both the order and the number
		// of steps reached.
		GameControl.FinishOneStudyHandler onStep = (cur, max) => steps += cur + "/" + max + " ";
		GameControl.OnFinishOneStep += onStep;
		try
		{
			Load("tutorial");
			WaitFor(GameState.GameBegin);
			Assert.Equal(new Vector3(-8, 0.5f, 0), Ball.transform.position);
			Assert.Equal(new Vector3(-5, 0.5f, 3), Obj("Gold(Clone)").transform.position);
			// One step event arrives on load, before any shot is taken.
			Assert.Equal("1/2 ", steps);

			GameObject missed = Ball;
			Shoot(new Vector3(-8, 0.5f, -3));
			WaitFor(GameState.CameraAnim);
			WaitFor(GameState.GameBegin);
			// The missed ball now reads as false through Unity's null, and a new ball waits at the
			// same start.
			Assert.False(missed);
			Assert.Equal(new Vector3(-8, 0.5f, 0), Ball.transform.position);
			Assert.Equal("1/2 ", steps);

			Shoot(new Vector3(-2, 0.5f, 0));
			WaitFor(GameState.CameraAnim);
			WaitFor(GameState.GameBegin);
			Assert.Equal("1/2 ", steps);
			Shoot(new Vector3(-14, 0.5f, 0));
			WaitFor(GameState.CameraAnim);
			WaitFor(GameState.GameBegin);
			// "2/2 " follows only after both holes of step 1 are cleared, and the ball then starts
			// at (-8, 0.5, -6).
			Assert.Equal("1/2 2/2 ", steps);
			Assert.Equal(new Vector3(-8, 0.5f, -6), Ball.transform.position);
			Assert.Null(Obj("Gold(Clone)"));
			Assert.Equal("Exercise", Obj("Speed(Clone)").transform.parent.name);

			Shoot(new Vector3(-2, 0.5f, -6));
			WaitFor(GameState.CameraAnim);
			WaitFor(GameState.GameBegin);
			// 2100 is three holes at 700: the two of step 1 and the first of step 2. The last hole
			// makes 2800, with no unused-ball bonus.
			Assert.Equal(2100, Score);
			Assert.Equal("1/2 2/2 ", steps);
			Shoot(new Vector3(-14, 0.5f, -6));
			WaitFor(GameState.GameWin);
			Assert.Equal(2800, Score);
		}
		finally
		{
			// OnFinishOneStep is static, so the handler is removed even when the test fails;
			// otherwise later tests would keep appending to steps.
			GameControl.OnFinishOneStep -= onStep;
		}
	}

	[Fact]
	public void ShotBallHittingAnotherScoresItsScoreAndPassesItsSpeedOn()
	{
		Load("level");
		Choose(0);
		Shoot(new Vector3(-8, 0.5f, 6));
		Host.Wait(1.5f);
		// Ball 0 shot towards +z strikes TargetBall, whose label and Score both show 500. The
		// target must then pass z 4.5, while the shooter's z speed drops below 0.5.
		Assert.Equal("500", Obj("TargetBall").GetComponentInChildren<UILabel>().text);
		Assert.Equal(500, Score);
		Assert.Contains("sound: ball2ball", Out.ToString());
		Assert.True(Obj("TargetBall").transform.position.z > 4.5f);
		Assert.True(Ball.rigidbody.velocity.z < 0.5f);
	}

	[Fact]
	public void AimGuideHandPowerAndTrailFollowTheShot()
	{
		Load("level");
		Choose(0);
		Assert.True(Obj("Hand_O").activeSelf);
		Assert.True(Get<Renderer>("PaoPao").enabled);
		Assert.Equal("tip for ball 0", Get<UILabel>("Tip0").text);

		Vector3 ball = Ball.transform.position;
		Host.Touch(ScreenOf(ball));
		Host.Touch(ScreenOf(ball) + new Vector2(6, 6));
		Host.Touch(ScreenOf(ball - new Vector3(4, 0.5f, 0)));
		Host.Wait(0.1f);
		// Pulling back 4 units in x reads as 0.4 power, shown as "40%", and the guide spans 20
		// units, five times the pull.
		Assert.Equal(0.4f, Get<UISlider>("VigorBar").sliderValue, 2);
		Assert.Equal("40%", Get<UILabel>("PowerLabel").text);
		Assert.True(Get<LineRenderer>("GameControl").enabled);
		VectorLine guide = VectorLine.lines.Find(l => l.name == "PathTarget");
		Assert.True(guide.active && guide.drawn);
		Assert.Equal(new Vector3(20, 0, 0), guide.points3[1] - guide.points3[0]);
		Assert.Equal(Vector3.forward, Obj("Hand").transform.rotation * Vector3.forward);
		// A yaw of -10 degrees reads back as 350 from localEulerAngles.
		Assert.Equal(360 - 10, Obj("Hand_P").transform.localEulerAngles.y, 0);

		Host.Release();
		Assert.False(guide.active);
		// LastShot marks the released power at 0.4 × 150 = 60 in local x.
		Assert.Equal(0.4f * 150, Obj("LastShot").transform.localPosition.x, 0);
		Host.Wait(0.5f);
		Assert.False(Obj("Hand_O"));
		VectorLine trail = VectorLine.lines.Find(l => l.name == "Path" && l.drawn);
		// The trail's maxDrawIndex must grow while the ball runs, so it is drawn point by point
		// and stays active.
		int early = trail.maxDrawIndex;
		Host.Wait(1);
		Assert.True(trail.maxDrawIndex > early && trail.active);
		Host.Wait(2.5f);
		Assert.False(Get<Renderer>("PaoPao").enabled);
		Assert.Null(Obj("Tip0"));

		Choose(1);
		Shoot(Hole1);
		Host.Wait(0.5f);
		// Shooting the next ball removes the earlier trail from VectorLine.lines.
		Assert.DoesNotContain(trail, VectorLine.lines);
	}
}
