/*
 * Runs a ball-launching game in which the player drags on the terrain to aim and set force, and
 * releasing pushes the current ball. Each frame in the Gameing state it also checks whether
 * resting balls lie inside target circles. A single instance stored in sGameControl by Awake backs
 * the static accessors, and static events tell other components about state changes, drags,
 * launches and stops. A round goes like this: onSelectBall spawns a ball in GameBegin, a drag end
 * applies force and sets BallRun, WaitSetMove arms stop detection, FixedUpdate sets Gameing once
 * the ball is still, and Update then scores targets or moves to CameraAnim, GameWin or GameFail.
 * When mNewPlayData.isValid is set, a sequence of steps replaces the shot count, and each step
 * lays out its own ball and scene elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// A target is a circle centred on Pos whose diameter is Pos.localScale.x. The hit flag keeps a
    /// target from scoring twice in one round.
    /// </summary>
    [Serializable]
    public class TargetPointData
    {
        public Transform Pos;
		public bool hit;
    };

    public Transform BallBornPoint;
    public TargetPointData[] BallTargetPoints;
    /// <summary>
    /// Counts the targets hit in the current round, and the round ends when it reaches
    /// BallTargetPoints.Length.
    /// </summary>
    private int resultTargetNum = 0;

	[Serializable]
	public class ElementDataInfo
	{
		public Transform startPos;
		public GameObject elementObj;
	}

	[Serializable]
	public class StepDataInfo
	{
		public Transform startPos;
		public List<ElementDataInfo> elementData;
	}

	/// <summary>
	/// Step-mode data. curSetp indexes both stepInfos and balls, so each step's ball is
	/// balls[curSetp].
	/// </summary>
	[Serializable]
	public class NewPlayData
	{
		public bool isValid = false;
		public int curSetp = 0;
		public GameObject exerciseParent;
		public GameObject stepUI;
		public List<StepDataInfo> stepInfos;
	}
	public NewPlayData mNewPlayData = new NewPlayData();

    
    public GameObject[] balls;

	public UISlider VigorBar;
    public LineRenderer DirIndicator;

    static private GameControl sGameControl;
    private GameObject mCurBall;

	public delegate void VoidDelegate();
	public static event VoidDelegate OnStateReady;
	public static event VoidDelegate OnStateCameraAnim;
	public static event VoidDelegate OnStateSelectBall;
	public static event VoidDelegate OnStateGameWin;
	public static event VoidDelegate OnStateGameFail;	

	public delegate void BallStopHandler(GameObject obj);
	public static event BallStopHandler onBallStop;	

	public delegate void BallStartMoveHandler(GameObject obj);
	public static event BallStartMoveHandler onBallStartMove;

	public delegate void BallStartDragHandler(GameObject obj);
	public static event BallStartDragHandler onBallDrag;

	public delegate void FinishOneStudyHandler(int cur, int max);
	public static event FinishOneStudyHandler OnFinishOneStep;

	public delegate void TheBallCreated(int index);
	public static event TheBallCreated OnTheBallCreated;	

    GameState mGameState;

    /// <summary>
    /// Shots left outside step mode, starting at balls.Length; the win bonus also uses it.
    /// </summary>
    int mCurBallCount;

    /// <summary>
    /// Force per world unit of drag distance. For example, a 4-unit drag gives a force of 400 and a
    /// slider value of 0.4 (400 / 1000).
    /// </summary>
    int PowerUnit = 100;

    /// <summary>
    /// A drag whose PowerUnit * distance is at or below this value launches nothing.
    /// </summary>
    public int invalidPower = 10;

    Vector3 vForceTarget = Vector3.zero;
    Vector3 vDirTarget = Vector3.zero;

    Boolean mPause;
    /// <summary>
    /// Set only by WaitSetMove one second after a launch, so FixedUpdate starts watching for a stop
    /// once the ball has had time to gain speed.
    /// </summary>
    Boolean mBallMoving;

	/// <summary>
	/// Set by a drag that is allowed to start or that updates the aim; OnGesture_On_DragEnd
	/// launches only while it is set, then clears it.
	/// </summary>
	public static Boolean ballState = false;
	/// <summary>
	/// The list is static, so Awake clears it to drop balls recorded by an earlier GameControl
	/// instance.
	/// </summary>
	public static List<BallInfo> mExistBalls = new List<BallInfo>();

    void Awake()
    {
        // The static accessors read through this reference, so they work only after Awake has run.
        sGameControl = this;
        mCurBallCount = balls.Length;
        // Replaces any DirIndicator set in the inspector with the LineRenderer on this object.
        DirIndicator = GetComponent<LineRenderer>();
        DirIndicator.enabled = false;
		mExistBalls.Clear ();
    }

    void Start()
    {
        mGameState = GameState.GameReady;

		// In step mode the first step's layout is built before OnStateReady listeners run.
		if (mNewPlayData.isValid) {
			StartPlayOneStep ();
		}

        if (OnStateReady != null)
        {
            OnStateReady();
        }
    }

	void OnEnable()
    {
        UIGame.onSelectBall += onSelectBall;

        EasyTouch.On_DragStart += OnGesture_On_DragStart;
        EasyTouch.On_Drag     += OnGesture_On_Drag;
        EasyTouch.On_DragEnd  += OnGesture_On_DragEnd;

        UIGame.onPauseE += OnUIPause;
    }

    void OnDisable()
    {
        UIGame.onSelectBall -= onSelectBall;

        EasyTouch.On_DragStart -= OnGesture_On_DragStart;
        EasyTouch.On_Drag -= OnGesture_On_Drag;
        EasyTouch.On_DragEnd -= OnGesture_On_DragEnd;

        UIGame.onPauseE -= OnUIPause;
    }

    void OnDestory()
    {
        UIGame.onSelectBall -= onSelectBall;

        EasyTouch.On_DragStart -= OnGesture_On_DragStart;
        EasyTouch.On_Drag -= OnGesture_On_Drag;
        EasyTouch.On_DragEnd -= OnGesture_On_DragEnd;

        UIGame.onPauseE -= OnUIPause;
    }

    /// <summary>
    /// Works only in Gameing, which FixedUpdate sets after the launched ball stops. hasMove stays
    /// true only if IsForStatic returns true for every ball in mExistBalls.
    /// </summary>
    void Update()
    {
        if (mGameState == GameState.Gameing)
        {
            if (mCurBall == null)
            {
                return;
            }

			if (BallTargetPoints.Length <= 0)
				return;

            Boolean hasMove = true;
        
			foreach (BallInfo item in mExistBalls)
			{
				if(item.IsForStatic())
				{
					//球进洞条件判断
					foreach (TargetPointData targetPoint in BallTargetPoints)
	            	{
						Transform targetTransform = targetPoint.Pos;
						// Compares squared distance with the squared radius, which avoids a square
						// root. With localScale.x of 2 the radius is 1, so a ball within 1 unit of
						// the centre scores.
						float dis = Vector3.SqrMagnitude(item.transform.position - targetTransform.position);
						if(targetPoint.hit == false)
						{
	                    	if (dis < Mathf.Pow(targetTransform.localScale.x * 0.5f, 2.0f))
	                    	{
								//hit some hole plan it.
								AudioManager.PlayJindongSound();

								HUDTextDisplay hud = item.GetComponent<HUDTextDisplay> ();
								if(hud != null)
								{
									hud.AddDisplayTex (700);
								}
								UIGame.IncreaseScore(700);

								targetPoint.hit = true;
								resultTargetNum ++;

								// The round is complete once every target has been hit. In step
								// mode the targets are reset, the ball is removed, curSetp
								// advances and StartPlayOneStep builds the next step or sets
								// GameWin; OnStateReady is raised only if the game has not just
								// been won.
								if(resultTargetNum >= BallTargetPoints.Length)
								{
									if (mNewPlayData.isValid) 
		                            {
										foreach (TargetPointData point in BallTargetPoints)
											point.hit = false;
										resultTargetNum = 0;
										mExistBalls.Remove(sGameControl.mCurBall.GetComponent<BallInfo>());
		                                DestroyObject(sGameControl.mCurBall);
		                                mNewPlayData.curSetp++;
		                                StartPlayOneStep();
										if (mGameState != GameState.GameWin && OnStateReady != null)
											OnStateReady();
		                            } 
		                            else 
		                            {
		                                // Bonus of 10000 per shot left beyond the current one. For
		                                // example, with 3 left it adds 20000.
		                                UIGame.IncreaseScore(10000 * (mCurBallCount - 1));
		                                SetGameState (GameState.GameWin);
		                            }
									// Leaves Update at once, so no further balls or targets are
									// checked after the round ends.
									return;
								}
	                    	}
                 		}
            		}
				}
				else
				{
					hasMove = false;
				}
			}
			
            //判断球是否停止运动
            if (hasMove)
            {
                // Every ball is resting without the round being complete. Step mode discards the
                // ball and keeps curSetp, so the same step's ball is used next. Normal mode spends
                // a shot.
                if (mNewPlayData.isValid)
                {
					if(sGameControl.mCurBall)
					{
						mExistBalls.Remove(sGameControl.mCurBall.GetComponent<BallInfo>());
		                DestroyObject(sGameControl.mCurBall);
		                SetGameState(GameState.CameraAnim);
					}
                }
                else
                {
                    // For example, a count of 1 means this was the last shot, so the game fails. A
                    // count of 3 drops to 2 and play continues through CameraAnim.
                    if (mCurBallCount <= 1)
                    {
                        SetGameState(GameState.GameFail);
                    }
                    else
                    {
                        mCurBallCount--;
                        SetGameState(GameState.CameraAnim);
                    }

                }
            }
        }
    }

    /// <summary>
    /// The ball counts as stopped when each velocity component is below 0.05 in magnitude. Clearing
    /// mBallMoving makes onBallStop fire once per shot, and the switch to Gameing hands scoring to
    /// Update.
    /// </summary>
    void FixedUpdate()
    {
        if (mBallMoving)
        {
            if (Mathf.Abs(mCurBall.rigidbody.velocity.x) < 0.05f)
            {
                if (Mathf.Abs(mCurBall.rigidbody.velocity.y) < 0.05f)
                {
                    if (Mathf.Abs(mCurBall.rigidbody.velocity.z) < 0.05f)
                    {
                        if (onBallStop != null)
                        {
                            onBallStop(mCurBall);
                        }

                        SetGameState(GameState.Gameing);
                        mBallMoving = false;
                    }
                }
            }
        }
    }
    
    static public Transform GetBallBornPoint(){
        return sGameControl.BallBornPoint;
    }

    /// <summary>
    /// A ball is added to mExistBalls only when it differs from the current one, so setting the
    /// same ball again does not add it twice.
    /// </summary>
    static public void SetCurBallObj(GameObject ball){
		if (ball != sGameControl.mCurBall) {
			mExistBalls.Add(ball.GetComponent<BallInfo>());
		}

        sGameControl.mCurBall = ball;
    }

    static public GameObject GetCurBallObj(){
        return sGameControl? sGameControl.mCurBall : null;
    }

    /// <summary>
    /// Events and sounds fire only when the state actually changes. States missing from the switch,
    /// such as GameBegin, BallRun and Gameing, only update the field.
    /// </summary>
    static public void SetGameState(GameState state){
        if (sGameControl.mGameState != state)
        {
            sGameControl.mGameState = state;
            switch (state)
            {
            case GameState.CameraAnim:
                if (OnStateCameraAnim != null)
                {
                    OnStateCameraAnim();
                }
                break;
            case GameState.SelectBall:
                // In step mode, entering SelectBall spawns the step's ball directly instead of
                // raising OnStateSelectBall.
                if (sGameControl.mNewPlayData.isValid)
                {
                    sGameControl.onSelectBall(-1);
                }else
                {
                    if (OnStateSelectBall != null)
                    {
                        OnStateSelectBall();
                    }
                }
                break;
            case GameState.GameWin:
                if (OnStateGameWin != null)
                {
                    OnStateGameWin();
                }

                AudioManager.PlayWinSound();

                break;
            case GameState.GameFail:
                if (OnStateGameFail != null)
                {
                    OnStateGameFail();
                }

                AudioManager.PlayFailSound();
                break;
            }
        }
    }
    static public GameState GetGameState()
    {
        return sGameControl ? sGameControl.mGameState : GameState.GameReady;
    }

    void OnBallStartMove(GameObject obj)
    {
    }

    /// <summary>
    /// An index of -1 in step mode spawns balls[curSetp] and reports that index; otherwise index
    /// chooses from balls. Either path places the ball at BallBornPoint, sets GameBegin to allow
    /// aiming, and then raises OnTheBallCreated.
    /// </summary>
    void onSelectBall(int index)
    {
        if (index == -1 && mNewPlayData.isValid)
        {
            //根据set选择球
            GameObject theBallObj = Instantiate(balls[mNewPlayData.curSetp], BallBornPoint.position, Quaternion.identity) as GameObject;
            index = mNewPlayData.curSetp;
            SetCurBallObj(theBallObj);
            SetGameState(GameState.GameBegin);
        }
        else if (balls[index])
        {
            GameObject theBallObj = Instantiate(balls[index], BallBornPoint.position, Quaternion.identity) as GameObject; 
            SetCurBallObj(theBallObj);
            SetGameState(GameState.GameBegin);
        }

		if (OnTheBallCreated != null)
		{
			OnTheBallCreated(index);
		}
    }

    static public Vector3 GetDragDir()
    {
        return sGameControl.vDirTarget;
    }

    static public float GetCurPower()
    {
        return sGameControl.VigorBar.sliderValue;
    }

	static public Boolean IsNewPlayStudy()
	{
		return sGameControl.mNewPlayData.isValid;
	}

	/// <summary>
	/// Limits drag updates to at most one per 0.016 seconds. Resetting it on drag start lets the
	/// first move through.
	/// </summary>
	static private float lastDragTime = 0.0f;
    void OnGesture_On_DragStart(Gesture gesture)
    {
		lastDragTime = 0;
        if (mPause)
            return;

		// A drag counts only while unpaused and in GameBegin, that is, after a ball is spawned and
		// before it is launched.
		if(mGameState != GameState.GameBegin)
		{
			return;
		}

		if (GameControl.GetGameState() == GameState.BallRun)
		{
			return;
		}
		ballState = true;

        
    }

	private void OnGesture_On_Drag(Gesture gesture)
	{
		if (mPause)
			return;
		
		if (mGameState != GameState.GameBegin)
		{
			return;
		}

		if (GameControl.GetGameState() == GameState.BallRun)
		{
			return;
		}

		Boolean bOutOfViewport = false;
		// A drag event with no movement (both deltas truncate to 0 after scaling by 10, for
		// example (0.05, 0.08)) is ignored unless the touch is within 5 pixels of a screen edge.
		// At the edge the aim still updates and bOutOfViewport is set, unless power is already at
		// 0.99 or more.
		if(Mathf.Abs((int)(gesture.deltaPosition.x*10)) == 0 && Mathf.Abs((int)(gesture.deltaPosition.y*10)) == 0)
		{
			if(gesture.position.x > 5 && gesture.position.x < Screen.width - 5 &&
			   gesture.position.y > 5 && gesture.position.y < Screen.height - 5)
			{
				return;
			}
			else
			{
				bOutOfViewport = true;
				if(GameControl.sGameControl.VigorBar.sliderValue >= 0.99f)
				{
					return;
				}
			}
		}

		if(Time.time - lastDragTime < 0.016f)
			return;

		lastDragTime = Time.time;

		ballState = true;
		Ray ray = Camera.main.ScreenPointToRay(gesture.position);
		RaycastHit hitInfo;

		// The raycast hits only the terrain layer.
		int layer = 1 << LayerManager.LayerTerrain();

		if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layer))
		{
			Vector3 target = hitInfo.point;
			// Moving the hit point to the ball's height keeps the aim horizontal.
			target.y = mCurBall.transform.position.y;

			// Points from the touch toward the ball, so the ball goes away from the finger. The
			// indicator is drawn 3 units long in that direction.
			vDirTarget = mCurBall.transform.position - target;
			vDirTarget.Normalize();

			GameControl.sGameControl.DirIndicator.SetPosition(0, mCurBall.transform.position);
			GameControl.sGameControl.DirIndicator.SetPosition(1, mCurBall.transform.position + vDirTarget * 3.0f);
			GameControl.sGameControl.DirIndicator.enabled = true;

			float dis = Vector3.Distance(target, mCurBall.transform.position);
			// Equals distance / 10 at PowerUnit 100; for example, 4 units gives 0.4.
			GameControl.sGameControl.VigorBar.sliderValue = PowerUnit * dis / 1000.0f;

			// At the screen edge, while power is below full, this sets CameraControl.AutoMove.
			if(bOutOfViewport)
			{
				if(GameControl.sGameControl.VigorBar.sliderValue < 1.0f)
				{
					CameraControl.AutoMove = true;
				}
			}
			if (onBallDrag != null)
			{
				onBallDrag(mCurBall);
			}
		}
	}
    
    /// <summary>
    /// Casts the ray again at the release point rather than reusing vDirTarget, so force and
    /// direction come from where the touch ends.
    /// </summary>
    void OnGesture_On_DragEnd(Gesture gesture)
    {
        if (mPause)
            return;

		if (mGameState != GameState.GameBegin)
		{
			return;
		}


		if (GameControl.GetGameState() == GameState.BallRun)
		{
			return;
		}

		if(!ballState)
		{
			return;
		}
		ballState = false;
        GameControl.sGameControl.DirIndicator.enabled = false;

        Ray ray = Camera.main.ScreenPointToRay(gesture.position);
        RaycastHit hitInfo;

        int layer = 1 << LayerManager.LayerTerrain();

        if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layer))
        {
            vForceTarget = hitInfo.point;
            vForceTarget.y = mCurBall.transform.position.y;

			Vector3 dir = mCurBall.transform.position - vForceTarget;
			dir.Normalize ();

            float dis = Vector3.Distance(vForceTarget, mCurBall.transform.position);
			// For example, with invalidPower 10, a 0.05-unit drag gives 5 and nothing is launched.
			// A 12-unit drag gives 1200, which is clamped to 1000.
			if (PowerUnit * dis > invalidPower)
			{
				float power = PowerUnit * dis;

				power = Mathf.Clamp(power, invalidPower, 1000.0f);
				mCurBall.rigidbody.AddForce(dir * power);
				if (onBallStartMove != null)
				{
					onBallStartMove(mCurBall);
				}

				// BallRun blocks further drags until a new ball is spawned, and WaitSetMove arms
				// the stop check after one second.
				SetGameState(GameState.BallRun);
				StartCoroutine(WaitSetMove(1.0f));
				AudioManager.PlayFasheSound();
			}

        }
    }


    void OnUIPause(Boolean bPause)
    {
        mPause = bPause;
    }

    IEnumerator WaitSetMove(float waitTime){
        yield return new WaitForSeconds(waitTime);
        mBallMoving = true;
    }

	/// <summary>
	/// When curSetp has run past the last step, the game is won. Otherwise OnFinishOneStep reports
	/// the step number counting from 1, for example (1, 3) for curSetp 0 of 3 steps. The previous
	/// step's children are then cleared and the spawn area is moved. Each element is placed at its
	/// startPos local position and rotation used as world values, and setting the parent afterwards
	/// keeps that world placement.
	/// </summary>
	void StartPlayOneStep()
	{
		if(mNewPlayData.curSetp >= mNewPlayData.stepInfos.Count)
		{
			SetGameState (GameState.GameWin);
			return;
		}

		if(OnFinishOneStep != null)
		{
			OnFinishOneStep(mNewPlayData.curSetp + 1, mNewPlayData.stepInfos.Count);
		}
		
		foreach(Transform item in mNewPlayData.exerciseParent.transform)
		{
			DestroyObject(item.gameObject);
		}

		//根据指定步数开始关卡
		BallBornPoint.parent.transform.position = mNewPlayData.stepInfos [mNewPlayData.curSetp].startPos.position;

		if(mNewPlayData.stepInfos [mNewPlayData.curSetp].elementData.Count > 0)
		{
			foreach(ElementDataInfo item in mNewPlayData.stepInfos [mNewPlayData.curSetp].elementData)
			{
				GameObject theObj = Instantiate(item.elementObj, item.startPos.localPosition, item.startPos.localRotation) as GameObject;
				theObj.transform.parent = mNewPlayData.exerciseParent.transform;
			}
		}
	}
}
