/*
 * Checks everything around play: the camera intro, panning, pinching and edge scrolling, all
 * measured through CameraPivot and Zoom; the AudioManager switches and the music order read from
 * Out; obstacles met by balls that Roll places and pushes; the Book1 demo; the menu's pass and
 * book windows; DataCenter progress; the cursor; and the XFlag marker. Progress is written before
 * Load wherever a window must draw it, and Roll keeps only one rolled ball alive by destroying the
 * previous one.
 */
using UnityEngine;
using Xunit;

/// <summary>The camera, sound, obstacles, the book scene, the menu's windows,
/// the progress store, the cursor and the markers.</summary>
public class SceneTests : World
{
	static Transform Pivot { get { return Obj("CameraPivot").transform; } }

	/// <summary>
	/// The camera's distance from the pivot, which the camera tests compare against the zoom
	/// limits.
	/// </summary>
	static float Zoom { get { return Vector3.Distance(Camera.main.transform.position, Pivot.position); } }

	[Fact]
	public void IntroPullsOutThenPansToTheBornSideAndLimitsTheView()
	{
		Load("level");
		Host.Wait(2.1f);
		Assert.Equal(GameState.CameraAnim, State);
		// Two seconds in, the camera is still animating and pulled out to about 28–30 units. By
		// SelectBall it has come in to 15.
		Assert.InRange(Zoom, 28, 30.01f);
		WaitFor(GameState.SelectBall);
		Assert.Equal(15, Zoom, 1);
		CameraControl control = Get<CameraControl>("CameraPivot");
		Assert.Equal(-12, control.minPosX, 2);
		Assert.Equal(12, control.maxPosX, 2);
		// minPosZ = -(15 - 15 × 0.57735) ≈ -6.34. The x bounds are ±12, and the pivot ends on the
		// -12 side.
		Assert.Equal(-(15 - 15 * 0.57735f), control.minPosZ, 2);
		Assert.Equal(-12, Pivot.position.x, 2);
	}

	[Fact]
	public void OneFingerPansWhileNotAimingCoastsAndStopsAtTheBounds()
	{
		Load("level");
		Choose(0);
		// Pausing first keeps the one-finger drag from aiming, as
		// PauseStopsAimingAndShootingUntilUnpaused shows, so the drag pans instead.
		Obj("UIGame").SendMessage("OnPauseClick");
		Host.Touch(new Vector2(700, 100));
		// Four 20-pixel moves leftwards, from 700 to 620, must carry the pivot to the right, past
		// -11.8.
		for (int x = 680; x > 600; x -= 20) Host.Touch(new Vector2(x, 100));
		float panned = Pivot.position.x;
		Assert.True(panned > -11.8f);
		Host.Release();
		Host.Wait(0.3f);
		// After release the pan coasts on for at least another 0.1 in x.
		Assert.True(Pivot.position.x > panned + 0.1f);
		// The last of these moves puts the finger at 600 − 20 × 239 = −4180, so only the maxPosX
		// bound of 12 stops the pivot.
		for (int i = 0; i < 240; i++) Host.Touch(new Vector2(600 - 20 * i, 100));
		Host.Wait(2);
		Assert.Equal(12, Pivot.position.x, 2);
	}

	[Fact]
	public void PinchZoomsInToMinRadiusAndOutToMaxRadius_OneFingerMayStayStill()
	{
		Load("level");
		Choose(0);
		Host.Touch(new Vector2(300, 450), new Vector2(500, 450));
		// Spreading two fingers from 200 to 400 pixels apart zooms in to between 6.3 and 8.
		for (int d = 10; d <= 100; d += 10) Host.Touch(new Vector2(300 - d, 450), new Vector2(500 + d, 450));
		Host.Wait(3);
		Assert.InRange(Zoom, 8 - 1.7f, 8);
		Host.Release();
		Host.Touch(new Vector2(100, 450), new Vector2(700, 450));
		// One finger stays at x 100 while the other closes the gap from 600 to 200 pixels, which
		// zooms out to between 30 and 31.7.
		for (int d = 20; d <= 400; d += 20) Host.Touch(new Vector2(100, 450), new Vector2(700 - d, 450));
		Host.Wait(3);
		Assert.InRange(Zoom, 30, 31.7f);
	}

	[Fact]
	public void AFingerHeldAtTheScreenEdgeWhileAimingMovesTheCamera_ItFollowsTheShotBall()
	{
		Load("level");
		Choose(0);
		Vector2 ball = ScreenOf(Ball.transform.position);
		Host.Touch(ball);
		Host.Touch(ball + new Vector2(0, -20));
		// After a short drag down, the finger jumps to y 2 and is held there for half a second,
		// which must move the pivot below z −0.5.
		Host.Touch(new Vector2(ball.x, 2));
		Host.Wait(0.5f);
		Assert.True(Pivot.position.z < -0.5f);
		Host.Release();
		float z = Pivot.position.z;
		Host.Wait(1);
		// After release, the pivot's z must rise as the camera follows the shot ball.
		Assert.True(Pivot.position.z > z);
	}

	[Fact]
	public void SoundAndMusicSwitchesAreKeptAndTheMusicListPlaysInOrder()
	{
		Load("level");
		Assert.True(AudioManager.IsCanPlaySound() && AudioManager.IsCanPlayMusic());
		// Sixty-one seconds cover music1, then music2, then music1 again.
		Host.Wait(61);
		string log = Out.ToString();
		int second = log.IndexOf("music2");
		Assert.True(log.IndexOf("music1") < second && log.IndexOf("music1", second) > second);
		AudioManager.StopMusic();
		AudioManager.StopSound();
		Assert.False(AudioManager.IsCanPlaySound() || AudioManager.IsCanPlayMusic());
		// The log is emptied so the checks below see only sound played with both switches off, and
		// the switches must stay off across a new Load.
		Out.GetStringBuilder().Clear();
		Host.Wait(31);
		AudioManager.PlayWinSound();
		Assert.DoesNotContain("sound:", Out.ToString());
		Load("level");
		Host.Wait(1);
		Assert.DoesNotContain("sound:", Out.ToString());
		// Turning both switches back on lets music1 and the win sound play again.
		AudioManager.RePlayMusic();
		AudioManager.RePlaySound();
		AudioManager.PlayWinSound();
		Assert.True(AudioManager.IsCanPlaySound() && AudioManager.IsCanPlayMusic());
		Assert.Contains("sound: music1", Out.ToString());
		Assert.Contains("sound: win", Out.ToString());
	}

	GameObject mRolled;

	/// <summary>
	/// Destroys the last rolled ball, then clones balls[0] 1.5 units before the obstacle, on the
	/// line from (-8, 0.5, 0), and sends it along that line at the given speed and drag.
	/// </summary>
	GameObject Roll(string obstacle, float speed, float drag)
	{
		Object.Destroy(mRolled);
		Vector3 at = Obj(obstacle).transform.position, dir = (at - new Vector3(-8, 0.5f, 0)).normalized;
		GameObject ball = (GameObject)Object.Instantiate(Get<GameControl>("GameControl").balls[0], at - dir * 1.5f, Quaternion.identity);
		ball.rigidbody.drag = drag;
		ball.rigidbody.velocity = dir * speed;
		return mRolled = ball;
	}

	[Fact]
	public void ObstaclesChangeTheBallsThatPassThem()
	{
		Load("level");
		GameObject ball = Roll("Speed", 3, 0);
		Host.Wait(1);
		// Speed doubles 3 to 6, and SpeedFixed sets 10 whatever the entry speed.
		Assert.Equal(6, ball.rigidbody.velocity.magnitude, 2);
		ball = Roll("SpeedFixed", 3, 0);
		Host.Wait(1);
		Assert.Equal(10, ball.rigidbody.velocity.magnitude, 2);
		ball = Roll("Slow", 20, 1);
		Host.Wait(0.1f);
		// Slow sets drag to 5 while the ball is on it, and the ball's own drag of 1 returns
		// afterwards.
		Assert.Equal(5, ball.rigidbody.drag);
		Host.Wait(1);
		Assert.Equal(1, ball.rigidbody.drag);
		ball = Roll("SlowDestroy", 0.8f, 0);
		Host.Wait(1.5f);
		Assert.True(Obj("Glass"));
		// At 0.8 the ball bounces back off SlowDestroy and the Glass survives. At 4 it breaks the
		// Glass and keeps 3.6, nine tenths of its speed.
		Assert.True(Vector3.Dot(ball.rigidbody.velocity, Obj("SlowDestroy").transform.position - new Vector3(-8, 0, 0)) < 0);
		ball = Roll("SlowDestroy", 4, 0);
		Host.Wait(1);
		Assert.False(Obj("Glass"));
		Assert.Equal(3.6f, ball.rigidbody.velocity.magnitude, 2);
		Roll("Gold", 3, 0);
		Host.Wait(1);
		Assert.Null(Obj("Gold"));
		ball = Roll("ScorePad", 3, 0);
		Host.Wait(1);
		Assert.Equal(200, Score);
		Assert.Equal("200", ball.GetComponentInChildren<UILabel>().text);
		Assert.Contains("sound: score", Out.ToString());

		Roll("EventTrigger", 3, 0);
		Host.Wait(2);
		// The first pass raises Gate to y 3 and switches EventPad to gate_open. The second pass
		// lowers Gate to y 1 and resets state to 0.
		Assert.Equal(new Vector3(4, 3, 8), Obj("Gate").transform.position);
		Assert.Equal("gate_open", Get<Renderer>("EventPad").material.mainTexture.name);
		Roll("EventTrigger", 3, 0);
		Host.Wait(2);
		Assert.Equal(new Vector3(4, 1, 8), Obj("Gate").transform.position);
		Assert.Equal(0, Get<ColliderEvent>("EventTrigger").state);

		ball = Roll("Spring", 0, 0);
		Obj("Spring").transform.position = new Vector3(10, 0.5f, -8);
		ball.transform.position = new Vector3(9, 0.5f, -9);
		ball.rigidbody.velocity = new Vector3(3, 0, 0);
		Host.Wait(1);
		// The ball, sent at 3 in x, must end with about 3.3, a tenth faster.
		Assert.Equal(3.3f, ball.rigidbody.velocity.x, 1);
	}

	[Fact]
	public void RotatorsSpinAtTheirSpeed()
	{
		Load("level");
		WaitFor(GameState.SelectBall);
		float windmill = Obj("Windmill").transform.eulerAngles.y, icon = Obj("Icon").transform.eulerAngles.y;
		Host.Wait(0.5f);
		// Twenty degrees in half a second is 40 degrees a second, for both Windmill and Icon.
		Assert.Equal(20, Obj("Windmill").transform.eulerAngles.y - windmill, 1);
		Assert.Equal(20, Obj("Icon").transform.eulerAngles.y - icon, 1);
	}

	[Fact]
	public void BookTipsHandOnTheSliderChargesAndBothBallsLaunch()
	{
		Load("Book1");
		// Tip3 shows first, Tip4 joins it at 2.1 s, Tip3 goes a second later, and Tip0 replaces
		// Tip4 three seconds after that.
		Assert.True(Obj("Tip3") && !Obj("Tip4"));
		Host.Wait(2.1f);
		Assert.True(Obj("Tip3") && Obj("Tip4"));
		Host.Wait(1);
		Assert.True(!Obj("Tip3") && Obj("Tip4"));
		Host.Wait(3);
		Assert.True(Obj("Tip0") && !Obj("Tip4"));
		UISlider slider = Get<UISlider>("Slider");
		Assert.InRange(slider.sliderValue, 0.2f, 0.5f);
		// The label shows the whole percent of sliderValue, so 0.35 gives "35%".
		Assert.Equal((int)(slider.sliderValue * 100) + "%", Get<UILabel>("SliderLabel").text);
		// WindowBookBar sits at 0.6 × 400 = 240 in local x.
		Assert.Equal(0.6f * 400, Obj("WindowBookBar").transform.localPosition.x);
		Host.Wait(1.5f);
		GameObject first = BookControl.GetCurBallObj();
		// The first ball launches at a slider value of about 0.6. The second launches six seconds
		// later at about 0.3 and heads towards −z.
		Assert.InRange(slider.sliderValue, 0.6f, 0.61f);
		Assert.Contains("sound: fashe", Out.ToString());
		Host.Wait(6);
		GameObject second = BookControl.GetCurBallObj();
		Assert.NotSame(first, second);
		Assert.InRange(slider.sliderValue, 0.3f, 0.31f);
		Assert.True(second.rigidbody.velocity.z < -1);
		Assert.True(!Obj("Tip1"));
		Host.Wait(4);
		Assert.True(Obj("Tip1") && Obj("Tip2"));
		// Each ball must end within half a unit short of 98% of its run: the first near x −8 +
		// 11.76 = 3.76, the second near z −5.88.
		Assert.InRange(first.transform.position.x, -8 + 0.98f * 12 - 0.5f, -8 + 0.98f * 12);
		Assert.InRange(second.transform.position.z, -0.98f * 6, -0.98f * 6 + 0.5f);
	}

	[Fact]
	public void BookRestartReloadsTheSceneAndReturnOpensTheMenuOnWindowBook()
	{
		Load("Book1");
		GameObject book = Obj("BookControl");
		book.SendMessage("OnRestart");
		Host.Frame();
		// After one frame, the old BookControl reads as destroyed while a new one exists in the
		// reloaded Book1.
		Assert.False(book);
		Assert.True(Obj("BookControl"));
		Assert.Equal("Book1", Application.loadedLevelName);
		Obj("BookControl").SendMessage("OnReturn");
		Host.Frame();
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.True(Obj("WindowBook"));
		Assert.Null(Obj("WindowPass"));
		// Returning to the menu opens WindowBook, leaves WindowPass absent and clears the name of
		// the waiting window.
		Assert.Equal(string.Empty, DataCenter.waitActiveWindow);
	}

	[Fact]
	public void WindowPassDrawsTheChosenThemesUnlockedLevelsWithBarsAndGreysTheLocked_AnotherThemeRedrawsThem()
	{
		// Theme 2 has 11 levels passed. A score of 12200 gives the full 85-wide bar, 9000 gives
		// 0.66 of it, 5000 gives 0.33, and level 4, which has no score set, gives 0.15.
		DataCenter.SetPassCountOfTheme(2, 11);
		DataCenter.SetPassScore(2, 1, 12200);
		DataCenter.SetPassScore(2, 2, 9000);
		DataCenter.SetPassScore(2, 3, 5000);
		DataCenter.SetPassScore(2, 12, 9000);
		Load("menu");
		// Choosing theme 1 before theme 2 checks that the window redraws for the new theme.
		Obj("UIMenu").SendMessage("OnThemeClick", 1);
		Obj("UIMenu").SendMessage("OnThemeClick", 2);
		WindowPass pass = Get<WindowPass>("WindowPass");
		Assert.Equal("name_desert", pass.ThemeName.spriteName);
		Assert.Equal("theme2", pass.ThemeBGTheme.spriteName);
		float[] bars = { 85, 85 * 0.66f, 85 * 0.33f, 85 * 0.15f };
		for (int i = 0; i < 4; i++)
			Assert.Equal(bars[i], Obj("1-2-" + (i + 1)).GetComponentInChildren<UITiledSprite>().transform.localScale.x, 2);
		// With 11 passed, level 12 is open and shows its number. Level 13 is locked: it has a
		// blank label, the pass_2 sprite, no bar and a white button colour.
		GameObject unlocked = Obj("1-2-12"), locked = Obj("1-2-13");
		Assert.Equal("12", unlocked.GetComponentInChildren<UILabel>().text);
		Assert.Equal("pass_1", Obj("1-2-2").GetComponentInChildren<UISlicedSprite>().spriteName);
		Assert.Equal("pass_1", unlocked.GetComponentInChildren<UISlicedSprite>().spriteName);
		// Level 12's 9000 gives the same 0.66 bar as level 2.
		Assert.Equal(85 * 0.66f, unlocked.GetComponentInChildren<UITiledSprite>().transform.localScale.x, 2);
		Assert.Equal(pass.ButtonColor[1], unlocked.GetComponent<UIButton>().defaultColor);
		Assert.Equal("", locked.GetComponentInChildren<UILabel>().text);
		Assert.Equal("pass_2", locked.GetComponentInChildren<UISlicedSprite>().spriteName);
		Assert.Equal(0, locked.GetComponentInChildren<UITiledSprite>().transform.localScale.x);
		Assert.Equal(Color.white, locked.GetComponent<UIButton>().defaultColor);
	}

	[Fact]
	public void WindowPassShowsNothingBeforeAThemeIsChosen()
	{
		Load("menu");
		Obj("UIMenu").GetComponent<UIMenu>().mWindowPass.SetActive(true);
		// With no theme chosen, the theme sprite name stays empty, yet Button still exists.
		Assert.Equal("", Get<WindowPass>("WindowPass").ThemeName.spriteName);
		Assert.NotNull(Obj("Button"));
	}

	[Fact]
	public void WindowBookFadesTheMarkersOfFoundBooksAcrossItsThreeGrids()
	{
		DataCenter.SetFindBook("Book3");
		DataCenter.SetFindBook("Book9");
		DataCenter.SetFindBook("Book24");
		Load("menu");
		Obj("UIMenu").GetComponent<UIMenu>().mWindowBook.SetActive(true);
		for (int i = 1; i <= 24; i++)
		{
			GameObject book = Obj("Book" + i);
			Assert.NotNull(book.GetComponent<Book_Empty>());
			bool found = i == 3 || i == 9 || i == 24;
			// Found books 3, 9 and 24 have their Book_X sprite alpha at 0, and all the others keep
			// 1.
			Assert.Equal(found ? 0 : 1, book.GetComponentInChildren<Book_X>().GetComponent<UISprite>().color.a);
		}
	}

	[Fact]
	public void ProgressIsKeptFromRunToRun()
	{
		DataCenter.Init();
		GameObject store = DataCenter.dataCenter.gameObject;
		DataCenter.Init();
		// A second Init reuses the same store object, which also survives loading the menu.
		Assert.Same(store, DataCenter.dataCenter.gameObject);
		Load("menu");
		Assert.True(store);

		DataCenter.SetPassCountOfTheme(1, 5);
		// Lowering the pass count from 5 to 3 has no effect, whereas a lower level score of 50
		// does replace 100.
		DataCenter.SetPassCountOfTheme(1, 3);
		for (int level = 1; level <= 21; level++) DataCenter.SetPassScore(1, level, 100);
		DataCenter.SetPassScore(1, 2, 50);
		DataCenter.SetEngageBeginnerPass();
		DataCenter.SetFindBook("Book7");
		PlayerPrefs.file = PlayerPrefs.file;

		Assert.Equal(5, DataCenter.GetPassCountOfTheme(1));
		Assert.Equal(50, DataCenter.GetPassScore(1, 2));
		// The theme total counts twenty of the twenty-one levels set: nineteen at 100 plus level
		// 2's 50 makes 1950.
		Assert.Equal(19 * 100 + 50, DataCenter.GetTheThemeCountScore(1));
		Assert.True(DataCenter.GetEngageBeginnerPass());
		Assert.True(DataCenter.GetFindBook("Book7"));
		Assert.False(DataCenter.GetFindBook("Book8"));
		Assert.Equal(0, DataCenter.GetPassCountOfTheme(2));
	}

	[Fact]
	public void CursorIsFriendlyOverATowerAndThePointerOverUIOrElsewhere()
	{
		Load("level");
		Host.Wait(4);
		// Four seconds in, the system cursor is hidden.
		Assert.False(Screen.showCursor);
		Input.mousePosition = ScreenOf(Obj("Tower").transform.position);
		Host.Frame();
		Assert.Equal("friendly", GUI.lastTexture.name);
		Input.mousePosition = ScreenOf(Obj("PauseButton").transform.position);
		Host.Frame();
		Assert.Equal("pointer", GUI.lastTexture.name);
		Input.mousePosition = ScreenOf(Obj("Tower").transform.position);
		Host.Frame();
		Input.mousePosition = ScreenOf(new Vector3(-8, 0, -3));
		Host.Frame();
		// The cursor is friendly over Tower and pointer over PauseButton. Moving from Tower to
		// open ground at (-8, 0, -3) turns it back to pointer.
		Assert.Equal("pointer", GUI.lastTexture.name);
		Get<CursorManager>("CursorManager").enabled = false;
		// Disabling CursorManager shows the system cursor again.
		Assert.True(Screen.showCursor);
	}

	[Fact]
	public void MarkersAreInertComponentsOfTheMenu()
	{
		Load("menu");
		Host.Wait(0.1f);
		// XFlag is only checked to exist on UIMenu after a tenth of a second.
		Assert.NotNull(Get<XFlag>("UIMenu"));
	}
}
