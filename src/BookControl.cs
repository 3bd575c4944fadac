using UnityEngine;

public class BookControl : MonoBehaviour {
	
	public delegate void TheBallCreated(int index);
	public static event TheBallCreated OnTheBallCreated;
	
	public delegate void BallStartMoveHandler(GameObject obj);
	public static event BallStartMoveHandler onBallStartMove;
	
	public delegate void BallStartDragHandler(GameObject obj);
	public static event BallStartDragHandler onBallDrag;
	//The first ball.
	public GameObject mFirBall;
	
	//The point where the ball born.
	public Transform mBornPoint;
	//The point where the direction point.
	public Transform mDirPoint;
	
	//The ugi slider for charging the power.
	public UISlider mSlider;
	
	//the label for the slider.
	public UILabel mSliderLabel;
	
	// This gameobject name is "WindowBookBar", the slider point changed color when hit the "WindowBookBar".
	public GameObject mTargetBar;
	
	//When the targetbar arrived this offset and keep for a time, then the mTargetBar turn red,that mean the charging completed.
	public float mOffsetValue;
		
	//When the targetbar arrived this offset and keep for a time, then the mTargetBar turn red,that mean the charging completed.
	public float mDealyTime;
	
	//When this training completed,appear a label "main menu",some tips and a button "start" for direct to training.
	public GameObject[] UILabelTips;
	
	//If this is main menu training,that go to second training progress.
	public bool mIsSecondBall;
	
	//The second offset value.
	public float mOffsetValue2;
	
	//The second direction point.
	public Transform mDirPoint2;
	
	private VectorLine pathLine;
	private Vector3[] pathPoints;
	public Material lineMaterial;
	private GameObject mTheBall;
	
	//Ths var use judge the ball start moving or not.
	private bool mIsFired;
	private float mTime = 0;
	
	//When the slider arrived the maxvalue,the mTargetBar turn red and keep 1s,then while the ball start to move.
	private bool mIsReady;
	
	private int indexForBorn;
	
	private int indexForTarget;
	
	private int indexForBar;
	/// <summary>
	/// Set in Awake; the static getters need a BookControl in the scene.
	/// </summary>
	private static BookControl stBook;
	
	void Awake(){
		stBook = this;
		foreach (GameObject item in UILabelTips) {
			item.SetActive(false);
		}
	}
	// Use this for initialization
	void Start () {
		// Both the bar tip and the target bar sit at the charge target, e.g. width 400 and offset
		// 0.6 give x = 240.
		UILabelTips[0].transform.localPosition = new Vector3(mSlider.fullSize.x * mOffsetValue,0,0);
		
		mTheBall = Instantiate(mFirBall,mBornPoint.position,Quaternion.identity) as GameObject;
		
		mTargetBar.transform.localPosition = new Vector3(mSlider.fullSize.x * mOffsetValue,0,0);

		if (OnTheBallCreated != null) {
			OnTheBallCreated (0);
		}

		pathPoints = new Vector3[2];
		
		pathPoints[0] = mBornPoint.position;
		pathPoints[1] = mDirPoint.position;
		
		pathLine = new VectorLine("PathNerver",pathPoints,lineMaterial,10,LineType.Continuous);
	
		//bar gameobject move at this start point.
		UILabelTips[3].SetActive(true);
		// Tip chain: [3] born point, then [4] target, then [0] bar; each oncomplete counts
		// pingPong legs and hands on at 4 or 6.
		iTween.MoveTo(UILabelTips[3].gameObject,iTween.Hash("y",5,"islocal",true,
															"time",0.5,
															"easetype",iTween.EaseType.easeInOutSine,
															"looptype",iTween.LoopType.pingPong,
															"oncomplete","BornPointFinish",
															"oncompletetarget",this.gameObject));
	}
	
	// Update is called once per frame
	void Update () {
		
		if (mIsReady&&!mIsFired) {
			//calculate the slider value.
			mTime+=Time.deltaTime;
			
			// Reaches mOffsetValue exactly when mTime reaches mDealyTime, e.g. delay 2 s and
			// offset 0.6 give 0.3 and "30%" after 1 s.
			mSlider.sliderValue = mTime / mDealyTime * mOffsetValue;
			
			mSliderLabel.text = (int)(mSlider.sliderValue * 100) + "%";
			
			//then the slider start to charging and  start move the ball when the time arrived delaytime. 
			if (onBallDrag != null) {
				// Raised every frame while charging, not once.
				onBallDrag(mTheBall);
			}
			
			if (mTime > mDealyTime) {
				mIsFired = true;
				Vector3 theDir = pathPoints[1] - pathPoints[0];
				
				theDir.Normalize();
				AudioManager.PlayFasheSound();
			
				// Force grows with the target charge, e.g. 0.6 gives 600 along the path.
				mTheBall.rigidbody.AddForce(theDir * mOffsetValue * 1000);
				if (onBallStartMove != null) {
					onBallStartMove(mTheBall);
				}
				
				// Skips the line draw on the launch frame.
				return;
			}
		}
		
		//DrawLine suit the design unity version,must revise VectorLine.DrawLine3DAuto in vectorUnity.cs.
		Vector.DrawLine3DAuto(pathLine);
		
		// Scrolls the texture by 2 per second; the offset stays between -1 and 0.
		Vector.SetTextureScale(pathLine, 3, (-Time.time*2)%1);
		
		
		
	}
	
	//UI button event,when the ugi button Reset be clicked.
	void OnRestart(){
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	//UI button event,when the ugi button Return be clicked.
	void OnReturn(){
		
		DataCenter.waitActiveWindow = "WindowBook";
		Application.LoadLevel("menu");
	}
	
	#region Private methods.
	
	//when bar gameobject move at this start point finished,and play some tips again.
	void BornPointFinish(){
		indexForBorn++;
		if (indexForBorn >= 6) {
			iTween.Stop(UILabelTips[3].gameObject);
			UILabelTips[3].SetActive(false);
		}
		
		// At the fourth leg the target tip starts while the born-point tip keeps bouncing until
		// its sixth.
		if(indexForBorn == 4){
			//play next tips
			UILabelTips[4].SetActive(true);
			iTween.MoveTo(UILabelTips[4].gameObject,iTween.Hash("y",5,"islocal",true,
															"time",0.5,
															"easetype",iTween.EaseType.easeInOutSine,
															"looptype",iTween.LoopType.pingPong,
															"oncomplete","TargetPointFinish",
															"oncompletetarget",this.gameObject));
		}
	}
	
	void TargetPointFinish(){
		indexForTarget++;
		if (indexForTarget >= 6) {
			iTween.Stop(UILabelTips[4].gameObject);
			
			// Charging only begins after the target tip has bounced six legs.
			mIsReady = true;
			
			UILabelTips[4].SetActive(false);
			
			UILabelTips[0].SetActive(true);
			iTween.MoveTo(UILabelTips[0].gameObject,iTween.Hash( "y",5,"islocal",true,
															"time",0.5,
															"easetype",iTween.EaseType.easeInOutSine,
															"looptype",iTween.LoopType.pingPong,
															"oncomplete","BarFinish",
															"oncompletetarget",this.gameObject));
		}
	}
	
	void BarFinish(){
		indexForBar++;
		if (indexForBar >= 6) {
			iTween.Stop(UILabelTips[0].gameObject);
			UILabelTips[0].SetActive(false);
			
			// Waits 3 s before the second ball or the closing tips.
			Invoke("OverFinish",3);
		}
	}
	
	void OverFinish(){
		if(mIsSecondBall){
			mIsReady = true;
			mIsFired = false;
			mTime = 0;
			mTheBall = Instantiate(mFirBall,mBornPoint.position,Quaternion.identity) as GameObject;

			if (OnTheBallCreated != null) {
				OnTheBallCreated (0);
			}

			// The second ball uses its own target and direction, so bar, tip and path move with
			// it.
			mOffsetValue = mOffsetValue2;
			mTargetBar.transform.localPosition = new Vector3(mSlider.fullSize.x * mOffsetValue,0,0);
			UILabelTips[0].transform.localPosition = new Vector3(mSlider.fullSize.x * mOffsetValue,0,0);
			
			pathPoints[1] = mDirPoint2.position;
			
			UILabelTips[0].SetActive(true);
			indexForBar = 0;
			iTween.MoveTo(UILabelTips[0].gameObject,iTween.Hash("y",5,"islocal",true,
															"time",0.5,
															"easetype",iTween.EaseType.easeInOutSine,
															"looptype",iTween.LoopType.pingPong,
															"oncomplete","BarFinish",
															"oncompletetarget",this.gameObject));
			
			// Cleared so the next OverFinish shows the closing tips instead of a third ball.
			mIsSecondBall = false;
		} else {
			UILabelTips[1].SetActive(true);
			UILabelTips[2].SetActive(true);
			iTween.MoveTo(UILabelTips[1].gameObject,iTween.Hash("y",5,"islocal",true,
																"time",0.5,
																"easetype",iTween.EaseType.easeInOutSine,
																"looptype",iTween.LoopType.pingPong));
			iTween.MoveTo(UILabelTips[2].gameObject,iTween.Hash("y",5,"islocal",true,
																"time",0.5,
																"easetype",iTween.EaseType.easeInOutSine,
																"looptype",iTween.LoopType.pingPong));
		}
		// Cancels any Invoke still pending on this component.
		CancelInvoke();
	}
	
	#endregion
	
	#region Static Funcs
	
	public static GameObject GetCurBallObj(){
		
		return stBook.mTheBall;
	}
	
	public static Vector3 GetDragDir(){
		
		Vector3 dir =  stBook.pathPoints[1] - stBook.pathPoints[0];
		// A zero vector stays zero if both path points coincide.
		dir.Normalize();
		
		return dir; 
	}
	
	public static float GetCurPower(){
		
		return stBook.mSlider.sliderValue;
	}
	
	#endregion
}
