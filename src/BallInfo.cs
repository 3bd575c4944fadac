/*
 * Keeps one ball's state during play. It registers in GameControl.mExistBalls and marks itself
 * resting once it has touched the floor and nearly stopped. When it is the current ball, its hits
 * on other balls add score and play a sound.
 */
using UnityEngine;

public class BallInfo : MonoBehaviour {
	
	//每个球弹起其他球的分数.
	public int mScore = 500;
	private bool mOnFloor;// 判断球是否与地面接触
	private bool forStatic;
	// Use this for initialization
	void Awake () {
	
	}
	void Start () {
		// The Contains check keeps a ball from being listed twice.
		if (!GameControl.mExistBalls.Contains(this)) {
			GameControl.mExistBalls.Add(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
	
	void FixedUpdate(){
		// Outside the Gameing state forStatic keeps its last value. Rest needs all three velocity
		// components under 0.05, so velocity (0.01, 0.2, 0) still counts as moving.
		if (GameControl.GetGameState()==GameState.Gameing) {
			if (mOnFloor) {
				// 当 x,y,z方向速率小于0.05时，认为物体即将或已经处于静止，这样目的是为了不依赖底层刚体倾角计算。
				if (Mathf.Abs(rigidbody.velocity.x)<0.05) {
					if (Mathf.Abs(rigidbody.velocity.y)<0.05) {
						if (Mathf.Abs(rigidbody.velocity.z)<0.05) {
							forStatic = true;
							return;
						}
					}
				}
			}
			
			forStatic = false;
		}
		
	}
	
	void OnCollisionEnter (Collision collision){
		//确认小球是否下落地面
		if (collision.gameObject.tag == "floor") {
			// mOnFloor is never reset in this class, so after the first floor touch any slow
			// moment counts as rest.
			mOnFloor= true;
			AudioManager.PlayOnFloorSound();
		}
		
		forStatic = false;
		//确认当前是否撞击球动作
		if ((collision.gameObject.tag == "balls") && (GameControl.GetCurBallObj()==this.gameObject) ) {
			HUDTextDisplay hud = collision.gameObject.GetComponent<HUDTextDisplay>();
			//撞击其它球产生积分要求
			if(hud){
				hud.AddDisplayTex(mScore);
			}
			if (mScore > 0) {
				UIGame.IncreaseScore(mScore);
			}
			
			
			AudioManager.PlayBall2BallSound();
		}
	}
	
	public bool IsForStatic(){
		return forStatic;
	}
}
