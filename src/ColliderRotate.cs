using UnityEngine;

public class ColliderRotate : MonoBehaviour {
	public float RotateSpeed=40;
	public bool rightDir=true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins around Y at RotateSpeed degrees per second. rightDir false reverses the spin.
		int dir = rightDir ? 1 : -1;
		transform.Rotate(0,RotateSpeed * Time.deltaTime * dir ,0);
	}

}
