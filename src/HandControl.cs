/*
 * Shows a hand guide at the current ball that turns with the aim direction, bends Hand_P in
 * proportion to drag power, and animates and hides itself on launch. Awake chooses the event
 * source: scenes whose name starts with "Book" use BookControl and all others use GameControl.
 * OnEnable depends on that choice already being made.
 */
using UnityEngine;

public class HandControl : MonoBehaviour {
	public GameObject Hand_O;
	public GameObject Hand_P;
	float maxR = -25;
	bool mIsNormal = true;

	void OnEnable () {

		if(!mIsNormal)
		{
			BookControl.OnTheBallCreated += OnInitHandPos;
			BookControl.onBallDrag += OnProgressHand;
			BookControl.onBallStartMove += OnProgressHandHide;
		}
		else{
			GameControl.OnTheBallCreated += OnInitHandPos;
			GameControl.onBallDrag += OnProgressHand;
			GameControl.onBallStartMove += OnProgressHandHide;
		}
	}
	
	void OnDisable () {

		if(!mIsNormal)
		{
			BookControl.OnTheBallCreated -= OnInitHandPos;
			BookControl.onBallDrag -= OnProgressHand;
			BookControl.onBallStartMove -= OnProgressHandHide;
		}
		else{
			GameControl.OnTheBallCreated -= OnInitHandPos;
			GameControl.onBallDrag -= OnProgressHand;
			GameControl.onBallStartMove -= OnProgressHandHide;
		}
	}

	void OnDestroy() {
		if(!mIsNormal)
		{
			GameControl.OnTheBallCreated -= OnInitHandPos;
			GameControl.onBallDrag -= OnProgressHand;
			GameControl.onBallStartMove -= OnProgressHandHide;
		}
		else{
			GameControl.OnTheBallCreated -= OnInitHandPos;
			GameControl.onBallDrag -= OnProgressHand;
			GameControl.onBallStartMove -= OnProgressHandHide;
		}
	}
	
	void Awake () {	
		Hand_O.SetActive(false);
		Hand_P.SetActive(false);
		
		if(Application.loadedLevelName.StartsWith ("Book") == true)
		{
			mIsNormal = false;
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Moves the guide onto the newly created ball, shows both parts and straightens Hand_P.
	/// </summary>
	void OnInitHandPos(int index)
	{
		GameObject ball = mIsNormal ? GameControl.GetCurBallObj() : BookControl.GetCurBallObj();
		transform.position = ball.transform.position;
		
		Hand_O.SetActive(true);
		Hand_P.SetActive(true);
		
		Hand_P.transform.localEulerAngles = new Vector3(0, 0, 0);
	}
	
	/// <summary>
	/// Takes the angle from world forward to the drag direction and negates it when the cross
	/// product's y is at or below zero. For example, direction (1,0,0) gives cross y 1, an angle of
	/// 90 and a yaw of 360. Hand_P then turns by power * maxR, which is -25 degrees at full power.
	/// </summary>
	void OnProgressHand(GameObject obj)
	{
		Vector3 dir = mIsNormal ? GameControl.GetDragDir() : BookControl.GetDragDir();
		
		//cal rotate
		float theAngle = Vector3.Angle(Vector3.forward, dir);
		Vector3 cross = Vector3.Cross(Vector3.forward, dir);
		
		if(cross.y <= 0)
			theAngle *= -1;
		transform.eulerAngles = new Vector3(0, 270 + theAngle, 0);
		
		float power = mIsNormal ? GameControl.GetCurPower() : BookControl.GetCurPower();
		Hand_P.transform.localEulerAngles = new Vector3(0, power * maxR, 0);		
	}

	
	/// <summary>
	/// Tweens Hand_P to a local y of 36 over 0.3 seconds, and iTween then calls OnHide on this
	/// object.
	/// </summary>
	void OnProgressHandHide(GameObject ball)
	{
		iTween.RotateTo(Hand_P,iTween.Hash("y",36, "islocal",true,"time",0.3f,"easetype",iTween.EaseType.easeOutQuart,"looptype",iTween.LoopType.none,"oncompletetarget", gameObject, "oncomplete","OnHide"));
	}

	void OnHide()
	{
		Hand_O.SetActive(false);
		Hand_P.SetActive(false);
	}

}
