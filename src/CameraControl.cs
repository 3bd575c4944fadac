/*
 * Drives a camera rig from touch and mouse input. One-finger drags pan it with a glide that decays
 * after the finger lifts. Two-finger pinches move the main camera along its forward axis and can
 * pull the rig toward the pinch point, and two-finger moves can tilt and turn the rig. Update
 * handles input, then clamps the rig's x and z to the min/max bounds, which LimitViewIng can
 * recompute from the camera distance. LateUpdate eases the rig toward a ball between GameControl's
 * start-move and stop events, and other GameControl events start iTween intro moves that set the
 * game state to CameraAnim and then SelectBall.
 */
using UnityEngine;

[AddComponentMenu("TDTK/Optional/CameraControl")]
public class CameraControl : MonoBehaviour {
	/// <summary>
	/// Update reads this as a request for one frame of edge panning at half power, then sets it
	/// back to false after that frame.
	/// </summary>
	public static bool AutoMove = false;
	public float panSpeed = 5.0f;
	
	public float zoomSpeed = 5;
	
	public bool enableMouseRotate=true;
	public bool enableKeyPanning=true;
	public bool enableMousePanning=false;
	public int mousePanningZoneWidth=10;
	
	private float initialMousePosX;
	private float initialMousePosY;
	private float initialRotX;
	private float initialRotY;
	
	public bool iOSEnablePan=true;
	public bool iOSEnableZoom=true;
	public bool iOSEnableRotate=false;
	
	private float touchZoomSpeed;
	/// <summary>
	/// The value (9999,9999,9999) means there is no previous touch sample, so the first moved frame
	/// of a drag only records a position.
	/// </summary>
	private Vector3 lastTouchPos=new Vector3(9999,9999,9999);
	
	/// <summary>
	/// Pan direction on x/z. Drags set it and it shrinks every frame, so the rig keeps gliding
	/// after the finger lifts.
	/// </summary>
	private Vector3 moveDir=Vector3.zero;
	
	public float rotationSpeed=1.0f;
	
	public float minPosX=-10;
	public float maxPosX=10;
	public float minPosZ=-10;
	public float maxPosZ=10;
	
	public float minRadius=8;
	public float maxRadius=30;
	public float defaultRadius=15;
	public float minRotateAngle=10;
	public float maxRotateAngle=89;
	
	public bool positionalZoom=true;
	public float transitionSpeed=3;
	/// <summary>
	/// Height of the invisible flat trigger that Start builds for PositionalZooming to raycast
	/// against.
	/// </summary>
	public float colliderHeight=-1;
	private Vector3 zoomPosAdjust=Vector3.zero;
	
	public bool showGizmo=true;
	
	/// <summary>
	/// Set while a ball is moving. It blocks touch panning and makes LateUpdate track that ball.
	/// </summary>
	private Transform Followtarget;
	
	private float deltaT;
	
	private Transform cam;
	private Transform thisT;
	
	
	private Vector3 zoomScreenPos;
	/// <summary>
	/// Stays zero when positionalZoom is off, so the raycast in PositionalZooming hits nothing and
	/// the method does nothing.
	/// </summary>
	private LayerMask zoomMask;
	
	private bool bDragBall=false; //判断是否正在拖把
	
	public Transform BornPoint;
	public Transform TargetPoint;
	
	/// <summary>
	/// When true, pinch zooming pulls toward the screen centre instead of the pinch midpoint.
	/// </summary>
	public bool mOriginZoom=false;
	/// <summary>
	/// When true, Start and every zoom step recompute the pan bounds from the camera distance.
	/// </summary>
	public bool mLimitView=false;
	
	void Awake(){
		thisT=transform;
		// The zoom radius is always the distance between this camera transform and the rig.
		cam=Camera.main.transform;
	}
	
	void Start(){
		// Whatever the Inspector holds, pitch limits are forced into 10..89 degrees and the radius
		// floor to at least 1.
		minRotateAngle=Mathf.Max(10, minRotateAngle);
		maxRotateAngle=Mathf.Min(89, maxRotateAngle);
		minRadius=Mathf.Max(1, minRadius);
		
		if(positionalZoom){
			GameObject obj=new GameObject("TerrainZoom");
			BoxCollider col=obj.AddComponent<BoxCollider>();
			// Zero thickness and a huge extent make a plane that pinch rays reach almost anywhere
			// on screen.
			col.size=new Vector3(9999999, 0, 9999999);
			col.isTrigger=true;
			
			obj.layer=LayerManager.LayerTerrain();
			obj.transform.position=new Vector3(0, colliderHeight, 0);
			zoomMask=1<<LayerManager.LayerTerrain();
		}
		
		if(mLimitView){LimitViewIng();}
	}
	
	
	void OnEnable(){
		// OnDisable and OnDestroy mirror these subscriptions so the static GameControl events stop
		// calling this component.
		GameControl.OnStateCameraAnim+=onCameraAnim;
		GameControl.onBallStartMove+=OnBallStartMove;
		GameControl.onBallStop+=OnBallStopMove;
		
		GameControl.OnStateReady+=OnStartMoveCamera;
	}
	void OnDisable(){
		GameControl.OnStateCameraAnim-=onCameraAnim;
		GameControl.onBallStartMove-=OnBallStartMove;
		GameControl.onBallStop-=OnBallStopMove;
		
		GameControl.OnStateReady-=OnStartMoveCamera;
	}
	
	void OnDestroy(){
		GameControl.OnStateCameraAnim-=onCameraAnim;
		GameControl.onBallStartMove-=OnBallStartMove;
		GameControl.onBallStop-=OnBallStopMove;
		
		GameControl.OnStateReady-=OnStartMoveCamera;
	}
	
	void Update () {
		// Above timeScale 1 the frame time is divided back to real time (0.02 at scale 2 becomes
		// 0.01). At any scale below 1, including a pause, a fixed 0.015 keeps camera motion going.
		if(Time.timeScale==1){ deltaT = Time.deltaTime;
		}else if(Time.timeScale > 1) {	deltaT = Time.deltaTime/Time.timeScale;
		}else{	deltaT = 0.015f;}
		
		//replace by iOS pan code
		if(iOSEnablePan && !GameControl.ballState && !Followtarget ){
			// Touch panning runs only in GameBegin or Gameing, and only while no ball is moving or
			// being followed.
			if( (GameControl.GetGameState()==GameState.GameBegin || GameControl.GetGameState()==GameState.Gameing) ){
				Quaternion yRotate=Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, 0));
				if( Input.touchCount==1){
					
					Touch touch=Input.touches[0];
					
					//判断是不是正在拖拽radar
					Ray ray= Camera.main.ScreenPointToRay(touch.position);
					RaycastHit hit;
					LayerMask layerMask = 1<<LayerManager.LayerBall();

					//判断是否检测为拖动
					if(touch.phase==TouchPhase.Moved ){
						// A move counts as a drag only above 5 pixels per frame (squared length
						// over 25) and only when the finger is not over a ball, so dragging a ball
						// does not pan.
						if( touch.deltaPosition.SqrMagnitude()>(5*5) && !Physics.Raycast(ray, out hit,Mathf.Infinity,layerMask)){
							Vector3 direction = touch.position;
							if(lastTouchPos != new Vector3(9999,9999,9999)){
								direction -= lastTouchPos;
								// The frame-to-frame finger delta is flattened onto x/z and
								// negated so the scene follows the finger. Only its direction is
								// kept, and panSpeed sets the speed.
								moveDir = new Vector3(direction.x, 0, direction.y).normalized*-1;
							}
							lastTouchPos = touch.position;
						}
					}	
				}else{
					// Any touch count other than one clears the previous sample, so the next drag
					// starts fresh.
					lastTouchPos = new Vector3(9999,9999,9999);
				}
				
				
				//using an easing function to mimic pilming effect, check update function for detail
				Vector3 tempDir = transform.InverseTransformDirection(yRotate*moveDir)*1.5f;
				// moveDir is turned by the rig's yaw and converted to local axes because Translate
				// moves along local axes. Afterwards moveDir is scaled by (1 - 5·deltaT); at
				// deltaT 0.015 it keeps 92.5% per frame, so a glide fades within about a second.
				transform.Translate(tempDir*panSpeed*deltaT);
				//decremental
				moveDir = moveDir*(1-deltaT*5);
			}
		}
		//replace by iOS pan code
		
		//replace by iOS zoom code
		if(iOSEnableZoom){
			if( (GameControl.GetGameState()==GameState.GameBegin || GameControl.GetGameState()==GameState.Gameing)){
				if( Input.touchCount==2 ){
					Touch touch0=Input.touches[0];
					Touch touch1=Input.touches[1];
					
					//判断触摸点是不是在球上
					Ray ray= Camera.main.ScreenPointToRay(touch0.position);
					RaycastHit hit;
					LayerMask layerMask = 1<<LayerManager.LayerBall();
					
					bool bOnBall = false;
					
					// The pinch is ignored if either finger's ray hits the ball layer.
					if( Physics.Raycast(ray, out hit,Mathf.Infinity,layerMask)){
						
						bOnBall=true;
						
					}
					
					ray= Camera.main.ScreenPointToRay(touch1.position);
					
					if( Physics.Raycast(ray, out hit,Mathf.Infinity,layerMask)){
						
						bOnBall=true;
						
					}

					if(!bOnBall){
						// This midpoint is the screen point that PositionalZooming pulls toward.
						zoomScreenPos=(touch0.position + touch1.position)/2.0f;
						if(touch0.phase==TouchPhase.Moved || touch1.phase == TouchPhase.Moved )
						{
							Vector3 lastPinch=touch0.position-touch0.deltaPosition - (touch1.position-touch1.deltaPosition);
							Vector3 pinch=touch0.position-touch1.position;
							
							// The finger line must stay close to its previous direction (|cos|
							// above 0.7, under about 45 degrees), so twisting is not read as zoom.
							float dotV=Vector3.Dot(lastPinch.normalized, pinch.normalized);
							if(Mathf.Abs(dotV)>0.7f){
								// Positive when the fingers spread and negative when they close; a
								// finger gap going from 200 to 210 pixels gives 10.
								touchZoomSpeed=(pinch.magnitude-lastPinch.magnitude);
							}
						}
					}
				}
				
				
				
				// Negative speed moves the camera back, allowed only while the radius is below
				// maxRadius. Positive speed moves it in while the radius is above minRadius.
				// Because the speed keeps decaying after release, zoom eases out over several
				// frames.
				if(touchZoomSpeed<0){
					if( Vector3.Distance(cam.position, transform.position) < maxRadius){
						cam.Translate(Vector3.forward*Time.deltaTime*zoomSpeed*touchZoomSpeed);
						PositionalZooming(mOriginZoom ? new Vector3(Camera.main.pixelWidth*0.5f, Camera.main.pixelHeight*0.5f) :zoomScreenPos);
						if(mLimitView){LimitViewIng();}
					}
				}
				else if(touchZoomSpeed>0){
					// The radius is checked before the move, so a single frame can overshoot
					// minRadius or maxRadius slightly.
					if( Vector3.Distance(cam.position, transform.position) > minRadius ){
						cam.Translate(Vector3.forward*Time.deltaTime*zoomSpeed*touchZoomSpeed);
						PositionalZooming(mOriginZoom ? new Vector3(Camera.main.pixelWidth*0.5f, Camera.main.pixelHeight*0.5f) :zoomScreenPos);
						if(mLimitView){LimitViewIng();}
					}
				}
				
				// Holds the camera's local z at or below 0 so zooming in cannot push it past local
				// z 0.
				if( cam.transform.localPosition.z>0 ){
					cam.localPosition = new Vector3(cam.localPosition.x, cam.localPosition.y , 0);
				}
				
				// Zoom speed decays by a factor of (1 - 2·deltaTime) per frame, about 3% at 60
				// fps.
				touchZoomSpeed*=(1-Time.deltaTime*2);
			}
		}
		//replace by iOS zoom code
		
		//replace by iOS rotate code
		if( iOSEnableRotate && Input.touchCount==2){
			Touch touch0=Input.touches[0];
			Touch touch1=Input.touches[1];
			
			Vector2 vec0=touch0.deltaPosition.normalized;
			Vector2 vec1=touch1.deltaPosition.normalized;
			// Averaging unit deltas makes rotation speed independent of how far the fingers move,
			// and opposite finger motions cancel out.
			Vector2 vMove=(vec0+vec1)*0.5f;
			
			float xPitch=transform.rotation.eulerAngles.x - vMove.y *rotationSpeed;
			float yRotate=transform.rotation.eulerAngles.y + vMove.x *rotationSpeed;
			
			// Pitch is clamped to the limits set in Start; yaw is unlimited.
			xPitch=Mathf.Clamp(xPitch, minRotateAngle, maxRotateAngle);
			
			transform.rotation=Quaternion.Euler(xPitch, yRotate, 0);
		}
		
		//replace by iOS rotate code
		
		Quaternion requiredRotation = Quaternion.Euler(0, thisT.eulerAngles.y, 0);
		
		// A cursor at or beyond a screen edge pans at 3x, and one inside the mousePanningZoneWidth
		// border pans at 1x. AutoMove halves both.
		if(enableMousePanning || AutoMove){
			Vector3 mousePos=Input.mousePosition;
			
			// Gives the yaw-rotated world right direction in local axes, because Translate moves
			// along local axes.
			Vector3 dirT=transform.InverseTransformDirection(requiredRotation*Vector3.right);
			float power=AutoMove ? 0.5f : 1;
			
			if(mousePos.x<=0){
				thisT.Translate(dirT*panSpeed*deltaT*-3*power);
			}
			else if(mousePos.x <=mousePanningZoneWidth){
				thisT.Translate(dirT*panSpeed*deltaT*-1*power);
			}
			else if(mousePos.x>=Screen.width){
				thisT.Translate(dirT*panSpeed*deltaT*3*power);
			}
			else if(mousePos.x > Screen.width-mousePanningZoneWidth){
				thisT.Translate(dirT*panSpeed*deltaT*1*power);
			}
			
			
			
			dirT=transform.InverseTransformDirection(requiredRotation*Vector3.forward);
			
			if(mousePos.y<=0){
				thisT.Translate(dirT*panSpeed*deltaT*-3*power);
			}
			else if(mousePos.y <=mousePanningZoneWidth){
				thisT.Translate(dirT*panSpeed*deltaT*-1*power);
			}
			else if(mousePos.y>=Screen.height){
				thisT.Translate(dirT*panSpeed*deltaT*3*power);
			}
			else if(mousePos.y > Screen.height-mousePanningZoneWidth){
				thisT.Translate(dirT*panSpeed*deltaT*1*power);
			}
			
			if(AutoMove){AutoMove=false;}
			
		}
		
		// Whatever moved the rig this frame, x and z end clamped to the current bounds.
		float posX=Mathf.Clamp(thisT.position.x, minPosX, maxPosX);
		float posZ=Mathf.Clamp(thisT.position.z, minPosZ, maxPosZ);
		
		thisT.position=new Vector3(posX, thisT.position.y, posZ);
	}
	
	void LateUpdate(){
		//follow ball action
		if(!Followtarget){return;}
		
		// Lerping by deltaTime covers that fraction of the gap each frame, about 1.7% at 60 fps,
		// so the follow lags behind the ball.
		float posX=Mathf.Lerp(transform.position.x, Followtarget.position.x, Time.deltaTime);
		float posZ=Mathf.Lerp(transform.position.z, Followtarget.position.z, Time.deltaTime);
		
		float clampedX=Mathf.Clamp(posX, minPosX, maxPosX);
		float clampedZ=Mathf.Clamp(posZ, minPosZ, maxPosZ);
		
		thisT.position=new Vector3(clampedX, thisT.position.y, clampedZ);
	}
	
	
	void PositionalZooming(Vector3 pointer){
		Ray ray= Camera.main.ScreenPointToRay(pointer);
		RaycastHit hit;
		
		if( Physics.Raycast(ray, out hit,Mathf.Infinity,zoomMask) ){
			// The hit point is flattened to the rig's height so only x and z change.
			hit.point=new Vector3(hit.point.x, thisT.position.y, hit.point.z);
			
			// Vector3.Lerp clamps its factor to 0..1. The rig therefore moves toward the point
			// only while touchZoomSpeed is positive, and by at most the whole gap.
			thisT.position=Vector3.Lerp(thisT.position, hit.point, Time.deltaTime*transitionSpeed*touchZoomSpeed);
		}
	}

	void LimitViewIng(){
		// Also stores the current distance as defaultRadius, the distance that onCameraAnim tweens
		// the camera back to.
		float t_distance = Vector3.Distance(cam.position, transform.position);
		defaultRadius = t_distance;
		// tan(45°) is 1, so the half-width equals the distance, capped at 27, and the x bounds are
		// ±(27 - half-width). A distance of 20 gives ±7; 27 or more gives 0, which locks x.
		float length = t_distance*Mathf.Tan(90*0.5f/180.0f*Mathf.PI);
		if(length >= 27){
			length = 27;
		}
		minPosX = (27-length)*-1;
		maxPosX =  27-length;

		// Z uses the same rule with tan(30°) ≈ 0.577 and a cap of 15: a distance of 20 gives
		// 11.55, so the bounds are ±3.45.
		length = t_distance*Mathf.Tan(60*0.5f/180.0f*Mathf.PI);
		if(length >= 15){
			length = 15;
		}
		minPosZ = (15-length)*-1;
		maxPosZ =  15-length;
	}
	
	//following functions control follow ball
	void OnBallStartMove(GameObject obj){
		// While this is set, touch panning is off and LateUpdate follows this object.
		Followtarget=obj.transform;
	}
	void OnBallStopMove(GameObject obj){
		bDragBall =false; 
		Followtarget=null;
	}
	
	void onBallDrag(GameObject obj){
		bDragBall=true;
	}
	
	//对相机的起始动作的一部分
	void onCameraAnim() {
		float t_distance = Vector3.Distance(cam.position, transform.position);
		// If the camera is off defaultRadius, it is tweened there over 1.5 s, and LimitViewIng
		// reruns on each tween update so the bounds follow the distance.
		if(t_distance != defaultRadius){
			iTween.MoveTo(cam.gameObject, iTween.Hash("z", -defaultRadius, "islocal", true, 
			                                          "time", 1.5,"easetype", iTween.EaseType.easeOutQuad,
			                                          "onupdate", "LimitViewIng",
			                                          "onupdatetarget", this.gameObject
			                                          ));
		}
		// minPosX is computed from defaultRadius before any tween update runs. The rig then moves
		// to the x bound on the same side as the ball's born point, and on completion
		// MoveToWaypoint sets SelectBall.
		float length = defaultRadius*Mathf.Tan(90*0.5f/180.0f*Mathf.PI);
		if(length >= 27){
			length = 27;
		}
		minPosX = (27-length)*-1;
		iTween.MoveTo(this.gameObject, iTween.Hash("x", GameControl.GetBallBornPoint().position.x>0 ? -minPosX : minPosX, "z", 0, 
		                                           "islocal", true, "time", 1.5f, 
		                                           "easetype", iTween.EaseType.linear, 
		                                           "oncomplete", "MoveToWaypoint", 
		                                           "oncompletetarget", this.gameObject));
	}
	
	void GameStart() {
		GameControl.SetGameState(GameState.CameraAnim);
	}
	
	void MoveToWaypoint() {
		GameControl.SetGameState(GameState.SelectBall);
	}

	void OnStartMoveCamera(){
		// The camera pulls out to maxRadius in 2 s and GameStart then sets CameraAnim, while the
		// rig slides to x 0 over 3 s.
		iTween.MoveTo(cam.gameObject, iTween.Hash("z", -maxRadius, "islocal", true, 
		                                          "time", 2,"easetype", iTween.EaseType.easeOutQuad,
		                                          "oncomplete", "GameStart", 
		                                          "oncompletetarget", this.gameObject
		                                          ));
		
		iTween.MoveTo(this.gameObject, iTween.Hash("x", 0, 
		                                           "islocal", true, "time", 3, 
		                                           "easetype", iTween.EaseType.linear));
	}
	
	void OnDrawGizmos(){
		if(!showGizmo){return;}
		
		// Draws the pan bounds in the Scene view as a green rectangle at the rig's height.
		Vector3 p1=new Vector3(minPosX, transform.position.y, maxPosZ);
		Vector3 p2=new Vector3(maxPosX, transform.position.y, maxPosZ);
		Vector3 p3=new Vector3(maxPosX, transform.position.y, minPosZ);
		Vector3 p4=new Vector3(minPosX, transform.position.y, minPosZ);
		
		Gizmos.color=Color.green;
		Gizmos.DrawLine(p1, p2);
		Gizmos.DrawLine(p2, p3);
		Gizmos.DrawLine(p3, p4);
		Gizmos.DrawLine(p4, p1);
	}
}
