/*
 * Builds the four loadable scenes in code and registers each builder with Host under the name the
 * command line passes to LoadLevel. Every builder makes plain GameObjects through Obj and Add and
 * sets the scripts' fields directly. Template objects are marked with Host.Prefab, so they sit in
 * the hierarchy but receive no messages. The level and tutorial scenes share one builder and
 * differ in hole positions, and in a list of tutorial steps against a live target ball and fixed
 * obstacles. The book scene reuses the table, and the menu has no table. Builders run while Host
 * is loading, so no Awake is sent until the whole builder has returned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The four scenes, built in code the way the editor's scenes hold them: only the objects and
/// fields that the scripts use, no art (blank textures, silent named clips).
/// </summary>
public static class Scenes
{
	/// <summary>
	/// A name with no builder makes LoadPending's dictionary lookup throw KeyNotFoundException;
	/// registering a name twice keeps the last builder.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("level", () => Level(false));
		Host.RegisterScene("tutorial", () => Level(true));
		Host.RegisterScene("Book1", Book);
		Host.RegisterScene("menu", Menu);
	}

	/// <summary>
	/// The parent is set before the position, so the given position is a world position even for
	/// children. For example, the tutorial holes at x -2 and -14 under BornRoot at x -8 end up 6
	/// units on either side of it.
	/// </summary>
	static GameObject Obj(string name, Vector3 position, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// Each call makes a new object with just this one component besides its Transform; during a
	/// scene build Host.Added only records the component, and Awake comes after the builder
	/// returns.
	/// </summary>
	static T Add<T>(string name, Vector3 position, GameObject parent) where T : Component, new()
	{
		return Obj(name, position, parent).AddComponent<T>();
	}

	/// <summary>
	/// Boxes are always created as roots; callers that need a parent reparent them afterwards, as
	/// the tutorial elements and the event trigger do.
	/// </summary>
	static BoxCollider Box(string name, Vector3 position, Vector3 size, bool trigger)
	{
		BoxCollider box = Add<BoxCollider>(name, position, null);
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static UILabel Label(string name, GameObject parent)
	{
		return Add<UILabel>(name, Vector3.zero, parent);
	}

	static AudioClip Clip(string name) { return new AudioClip(name, 1); }

	static Texture Tex(string name) { Texture t = new Texture(); t.name = name; return t; }

	static GameObject Ball(string name, int score, GameObject parent)
	{
		// Balls start 0.5 above the floor's top at y 0. Each carries the balls tag, the ball
		// layer, drag 1, its score and a HUD label as a child.
		SphereCollider ball = Add<SphereCollider>(name, new Vector3(0, 0.5f, 0), parent);
		ball.gameObject.tag = "balls";
		ball.gameObject.layer = LayerManager.LayerBall();
		ball.gameObject.AddComponent<Rigidbody>().drag = 1;
		ball.gameObject.AddComponent<BallInfo>().mScore = score;
		ball.gameObject.AddComponent<HUDTextDisplay>().mLabel = Label("HUD", ball.gameObject);
		return ball.gameObject;
	}

	// Floor, walls, camera and sound: what every scene with a table has.
	static void Table()
	{
		// A floor centred at y -0.5 with height 1 has its top at y 0 and spans x -20..20 and z
		// -12..12; the walls are 1 thick and centred at ±20.5 and ±12.5, so their inner faces lie
		// exactly on those edges.
		BoxCollider floor = Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 24), false);
		floor.gameObject.tag = "floor";
		floor.gameObject.layer = LayerManager.LayerTerrain();
		Box("WallE", new Vector3(20.5f, 1, 0), new Vector3(1, 2, 24), false);
		Box("WallW", new Vector3(-20.5f, 1, 0), new Vector3(1, 2, 24), false);
		Box("WallN", new Vector3(0, 1, 12.5f), new Vector3(40, 2, 1), false);
		Box("WallS", new Vector3(0, 1, -12.5f), new Vector3(40, 2, 1), false);

		// The pivot is pitched 60° about x and the camera sits 15 back along the pivot's local z.
		// That puts it at about (0, 13, -7.5), looking along (0, -0.87, 0.5), straight at the
		// origin.
		GameObject pivot = Obj("CameraPivot", Vector3.zero, null);
		pivot.transform.rotation = Quaternion.Euler(60, 0, 0);
		Camera cam = Add<Camera>("Main Camera", Vector3.zero, pivot);
		// Program.Show gets the balls' screen points through Camera.main, which in Unity is the
		// camera tagged MainCamera.
		cam.gameObject.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 0, -15);
		cam.transform.localRotation = Quaternion.identity;
		pivot.AddComponent<CameraControl>();

		AudioManager audio = Add<AudioManager>("AudioManager", Vector3.zero, null);
		audio.musicList = new AudioClip[] { new AudioClip("music1", 30), new AudioClip("music2", 30) };
		audio.mFailSound = Clip("fail");
		audio.mWinSound = Clip("win");
		audio.mJindongSound = Clip("jindong");
		audio.mFasheSound = Clip("fashe");
		audio.mOnFloorSound = Clip("onfloor");
		audio.mPengZhuangSound = Clip("pengzhuang");
		audio.mSlowSound = Clip("slow");
		audio.mSpeedSound = Clip("speed");
		audio.mBall2BallSound = Clip("ball2ball");
		audio.mBall2RotateSound = Clip("ball2rotate");
		audio.mBall2GlodSound = Clip("ball2gold");

		HandControl hand = Add<HandControl>("Hand", Vector3.zero, null);
		hand.Hand_O = Obj("Hand_O", Vector3.zero, hand.gameObject);
		hand.Hand_P = Obj("Hand_P", Vector3.zero, hand.gameObject);
	}

	// Obstacle at the given angle (degrees from +x towards +z), 3.5 units from the born point.
	static GameObject Obstacle<T>(string name, float angle, bool trigger) where T : Component, new()
	{
		// Worked example: angle 120 gives cos -0.5 and sin 0.866, so the box lands at (-9.75, 0.5,
		// 3.03); 330 gives (-4.97, 0.5, -1.75). System.Math works in double, hence the float
		// casts.
		float a = angle * Mathf.PI / 180;
		Vector3 at = new Vector3(-8 + 3.5f * (float)System.Math.Cos(a), 0.5f, 3.5f * (float)System.Math.Sin(a));
		BoxCollider box = Box(name, at, Vector3.one, trigger);
		box.gameObject.AddComponent<T>();
		return box.gameObject;
	}

	static void Level(bool tutorial)
	{
		// Host wakes components only after the builder returns, and it skips any object marked
		// prefab by then. So Host.Prefab can mark Prefabs and Elements after their components were
		// added, and those components still never get Awake.
		Table();
		GameObject bornRoot = Obj("BornRoot", new Vector3(-8, 0, 0), null);
		Transform born = Obj("BallBornPoint", new Vector3(-8, 0.5f, 0), bornRoot).transform;

		GameObject ui = Obj("UIGame", Vector3.zero, null);
		UISlider vigor = Add<UISlider>("VigorBar", Vector3.zero, ui);
		UIGame uiGame = ui.AddComponent<UIGame>();
		uiGame.mScoreLabel = Label("ScoreLabel", ui);
		uiGame.mBallPanel = Obj("BallPanel", Vector3.zero, ui);
		// Three ball buttons, matching the three balls given to GameControl below; each has a name
		// label and a UIBallRotate icon.
		for (int i = 0; i < 3; i++)
		{
			GameObject button = Obj("Ball" + i, Vector3.zero, uiGame.mBallPanel);
			button.AddComponent<UIButton>();
			Label("Name", button).text = "ball " + i;
			Add<UIBallRotate>("Icon", Vector3.zero, button);
		}
		// The pause button is a trigger box on the UI layer, placed at y -5, below the floor's
		// top.
		Box("PauseButton", new Vector3(-12, -5, -2), new Vector3(2, 1, 2), true).gameObject.layer = LayerManager.LayerUI();
		ShowProgressTex progress = Add<ShowProgressTex>("ShowProgressTex", Vector3.zero, ui);
		progress.label = Label("PowerLabel", ui);
		progress.lastTs = Obj("LastShot", Vector3.zero, ui).transform;
		vigor.eventReceiver = progress.gameObject;

		GameObject balls = Obj("Prefabs", Vector3.zero, null);
		GameControl control = Add<GameControl>("GameControl", Vector3.zero, null);
		control.gameObject.AddComponent<LineRenderer>();
		control.BallBornPoint = born;
		control.VigorBar = vigor;
		// Ball and Ball3 are worth 500 and Ball2 is worth 300. All three sit at (0, 0.5, 0) under
		// Prefabs, which is marked on the next line so that none of them is woken.
		control.balls = new GameObject[] { Ball("Ball", 500, balls), Ball("Ball2", 300, balls), Ball("Ball3", 500, balls) };
		Host.Prefab(balls);

		// The tutorial's holes move with the born point from step to step.
		Vector3[] holes = tutorial ? new Vector3[] { new Vector3(-2, 0.5f, 0), new Vector3(-14, 0.5f, 0) } : new Vector3[] { new Vector3(0, 0.5f, 0), new Vector3(6, 0.5f, 0) };
		control.BallTargetPoints = new GameControl.TargetPointData[2];
		for (int i = 0; i < 2; i++)
		{
			// Tutorial holes are children of BornRoot, while the level's holes are roots. Each
			// hole is scaled 2 in x and z and wrapped in a TargetPointData that holds only its
			// Transform.
			Transform hole = Obj("Hole" + (i + 1), holes[i], tutorial ? bornRoot : null).transform;
			hole.localScale = new Vector3(2, 1, 2);
			control.BallTargetPoints[i] = new GameControl.TargetPointData { Pos = hole };
		}

		if (tutorial)
		{
			GameControl.NewPlayData play = control.mNewPlayData;
			play.isValid = true;
			play.exerciseParent = Obj("Exercise", Vector3.zero, null);
			play.stepInfos = new List<GameControl.StepDataInfo>();
			GameObject steps = Obj("Steps", Vector3.zero, null);
			GameObject elements = Obj("Elements", Vector3.zero, null);
			// Two steps, the second starting 6 units towards -z. Each element's start is its
			// step's start plus (3, 0.5, 3), giving (-5, 0.5, 3) and (-5, 0.5, -3).
			Vector3[] starts = { new Vector3(-8, 0, 0), new Vector3(-8, 0, -6) };
			for (int i = 0; i < 2; i++)
			{
				GameControl.ElementDataInfo element = new GameControl.ElementDataInfo();
				element.startPos = Obj("ElementStart" + i, starts[i] + new Vector3(3, 0.5f, 3), steps).transform;
				// Both elements are built at angle 0, that is (-4.5, 0.5, 0), and then moved under
				// Elements. Elements is marked prefab after the loop, so neither element is woken
				// at load.
				element.elementObj = i == 0 ? Obstacle<ColliderGold>("Gold", 0, true) : Obstacle<ColliderSpeed>("Speed", 0, true);
				element.elementObj.transform.parent = elements.transform;
				GameControl.StepDataInfo step = new GameControl.StepDataInfo();
				step.startPos = Obj("Step" + i, starts[i], steps).transform;
				step.elementData = new List<GameControl.ElementDataInfo> { element };
				play.stepInfos.Add(step);
			}
			Host.Prefab(elements);
		}
		else
		{
			// TargetBall is the only ball outside Prefabs, placed 4 units towards +z from the born
			// point, so it is live from the start.
			Ball("TargetBall", 500, null).transform.position = new Vector3(-8, 0.5f, 4);

			// Obstacles ring the born point every 30°, from 120° to 330°; only the spring is
			// solid, and the rest are triggers.
			Obstacle<CollideSpring>("Spring", 120, false);
			Obstacle<ColliderSpeed>("Speed", 150, true);
			Obstacle<ColliderSpeedFixed>("SpeedFixed", 180, true);
			Obstacle<ColliderSlow>("Slow", 210, true);
			// The slow-destroy pad's controlObj is a separate Glass object, 8 units towards -z
			// from the born point.
			Obstacle<ColliderSlow_Destory>("SlowDestroy", 240, true).GetComponent<ColliderSlow_Destory>().controlObj = Obj("Glass", new Vector3(-8, 0.5f, -8), null);
			Obstacle<ColliderGold>("Gold", 270, true);
			ColliderAddScoreSound score = Obstacle<ColliderAddScoreSound>("ScorePad", 300, true).GetComponent<ColliderAddScoreSound>();
			score.mScore = 200;
			score.mColliderSound = Clip("score");
			// EventPad sits at the same point as the 330° obstacle, (-4.97, 0.5, -1.75), and
			// becomes that trigger's parent; its Renderer is its only other component.
			GameObject eventPad = Obj("EventPad", new Vector3(-8 + 3.5f * 0.866f, 0.5f, -1.75f), null);
			eventPad.AddComponent<Renderer>();
			ColliderEvent gate = Obstacle<ColliderEvent>("EventTrigger", 330, true).GetComponent<ColliderEvent>();
			gate.transform.parent = eventPad.transform;
			gate.target = Box("Gate", new Vector3(4, 1, 8), new Vector3(4, 2, 1), false).gameObject;
			// The gate starts at its closed point, and the open point is 2 units higher.
			gate.targetClosePoint = new Vector3(4, 1, 8);
			gate.targetOpenPoint = new Vector3(4, 3, 8);
			gate.TextureOpen = Tex("gate_open");
			gate.TextureClose = Tex("gate_close");
			Add<ColliderRotate>("Windmill", new Vector3(12, 0.5f, 8), null);
			Box("Tower", new Vector3(-16, 1, 9), new Vector3(2, 2, 2), true).gameObject.layer = LayerManager.LayerTower();
		}

		PaoPaoManager paopao = Add<PaoPaoManager>("PaoPao", Vector3.zero, null);
		// The PaoPao renderer starts disabled. Both tips start 1.5 above the born point, and only
		// the first has bForX set.
		paopao.gameObject.AddComponent<Renderer>().enabled = false;
		paopao.dataInfo = new PaoPaoManager.PaoPaoDataInfo[2];
		for (int i = 0; i < 2; i++)
		{
			paopao.dataInfo[i] = new PaoPaoManager.PaoPaoDataInfo { startPos = new Vector3(-8, 2, 0), bForX = i == 0 };
			paopao.dataInfo[i].UiObj = Label("Tip" + i, paopao.gameObject).gameObject;
			paopao.dataInfo[i].UiObj.GetComponent<UILabel>().text = "tip for ball " + i;
		}
		Add<PathLine>("PathLine", Vector3.zero, null);
		Add<PathTarget>("PathTarget", Vector3.zero, null);
		CursorManager cursor = Add<CursorManager>("CursorManager", Vector3.zero, null);
		cursor.pointer = Tex("pointer");
		cursor.hostile = Tex("hostile");
		cursor.friendly = Tex("friendly");
		Add<EasyTouch>("EasyTouch", Vector3.zero, null);
	}

	static void Book()
	{
		// The book scene has the table, one ball template worth 0, a born point, and two direction
		// points 8 units from it towards +x and -z. It also has a 400 by 20 slider and five tips.
		Table();
		BookControl book = Add<BookControl>("BookControl", Vector3.zero, null);
		GameObject prefabs = Obj("Prefabs", Vector3.zero, null);
		book.mFirBall = Ball("BookBall", 0, prefabs);
		Host.Prefab(prefabs);
		book.mBornPoint = Obj("BornPoint", new Vector3(-8, 0.5f, 0), null).transform;
		book.mDirPoint = Obj("DirPoint", new Vector3(0, 0.5f, 0), null).transform;
		book.mDirPoint2 = Obj("DirPoint2", new Vector3(-8, 0.5f, -8), null).transform;
		GameObject ui = Obj("UIBook", Vector3.zero, null);
		book.mSlider = Add<UISlider>("Slider", Vector3.zero, ui);
		book.mSlider.fullSize = new Vector2(400, 20);
		book.mSliderLabel = Label("SliderLabel", ui);
		book.mTargetBar = Obj("WindowBookBar", Vector3.zero, ui);
		book.mOffsetValue = 0.6f;
		book.mDealyTime = 2;
		book.mIsSecondBall = true;
		book.mOffsetValue2 = 0.3f;
		book.UILabelTips = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			book.UILabelTips[i] = Label("Tip" + i, ui).gameObject;
			book.UILabelTips[i].GetComponent<UILabel>().text = "tip " + i;
		}
	}

	static void Menu()
	{
		// Table is not called here, so the menu scene has no floor, camera or AudioManager.
		UIMenu menu = Add<UIMenu>("UIMenu", Vector3.zero, null);
		menu.gameObject.AddComponent<XFlag>();

		WindowPass pass = Add<WindowPass>("WindowPass", Vector3.zero, menu.gameObject);
		menu.mWindowPass = pass.gameObject;
		pass.ThemeNames = new string[] { "name_forest", "name_desert", "name_snow", "name_sea", "name_space" };
		pass.ThemeColors = new Color[] { new Color(0, 1, 0), new Color(1, 0.8f, 0), new Color(0.8f, 0.9f, 1), new Color(0, 0.5f, 1), new Color(0.5f, 0, 1) };
		// ButtonColor and ThemeColors are the same array object, so a write through either one is
		// seen through both.
		pass.ButtonColor = pass.ThemeColors;
		pass.ThemeName = Add<UISprite>("ThemeName", Vector3.zero, pass.gameObject);
		pass.ThemeBGTheme = Add<UISprite>("ThemeBG", Vector3.zero, pass.gameObject);
		pass.ThemeBGLight = Add<UISprite>("ThemeLight", Vector3.zero, pass.gameObject);
		UIGrid[] passGrids = new UIGrid[2];
		// Two pass grids of ten buttons each, 20 in all; every button has a sliced background, a
		// number label and a tiled bar 85 wide.
		for (int g = 0; g < 2; g++)
		{
			passGrids[g] = Add<UIGrid>("PassGrid" + g, Vector3.zero, pass.gameObject);
			for (int i = 0; i < 10; i++)
			{
				GameObject button = Obj("Button", Vector3.zero, passGrids[g].gameObject);
				button.AddComponent<UIButton>();
				Add<UISlicedSprite>("Bg", Vector3.zero, button).spriteName = "pass_1";
				Label("Num", button);
				Add<UITiledSprite>("Bar", Vector3.zero, button).transform.localScale = new Vector3(85, 10, 1);
			}
		}
		pass.passGrid = passGrids[0];
		pass.passGrid2 = passGrids[1];
		// Both windows are deactivated before the builder returns, and LoadPending wakes only live
		// components, so the windows' behaviours get no Awake when the scene loads.
		pass.gameObject.SetActive(false);

		WindowBook books = Add<WindowBook>("WindowBook", Vector3.zero, menu.gameObject);
		menu.mWindowBook = books.gameObject;
		UIGrid[] bookGrids = new UIGrid[3];
		// Three book grids of eight slots each, 24 in all; each slot's X child carries a book_x
		// sprite.
		for (int g = 0; g < 3; g++)
		{
			bookGrids[g] = Add<UIGrid>("BookGrid" + g, Vector3.zero, books.gameObject);
			for (int i = 0; i < 8; i++)
			{
				GameObject slot = Obj("Slot", Vector3.zero, bookGrids[g].gameObject);
				slot.AddComponent<Book_Empty>();
				Add<Book_X>("X", Vector3.zero, slot).gameObject.AddComponent<UISprite>().spriteName = "book_x";
			}
		}
		books.passGrid = bookGrids[0];
		books.passGrid2 = bookGrids[1];
		books.passGrid3 = bookGrids[2];
		books.gameObject.SetActive(false);
	}
}
