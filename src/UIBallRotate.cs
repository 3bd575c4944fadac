using UnityEngine;

public class UIBallRotate : MonoBehaviour {
	///顺时针旋转速度
	public float RotateSpeed = 40f;
	public bool rightDir = true;
	
	/// Use this to initialize values
	void Start() {
		

	}
	
	/// Update is called once per frame
	void Update() {
		// The sign flips the spin. RotateSpeed is in degrees per second around y.
		int theDir = rightDir ? 1 : -1;

		transform.Rotate(  0,  RotateSpeed*Time.deltaTime * theDir, 0);
	}

}
