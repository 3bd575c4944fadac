using UnityEngine;

public class ColliderSpeedFixed : MonoBehaviour {
	public float mSpeedFixed=10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="balls"){
			Rigidbody body=other.gameObject.rigidbody;
			// Keeps the ball's direction but sets its speed to mSpeedFixed. A ball at rest has a
			// zero direction and stays at rest.
			Vector3 direction=body.velocity.normalized;
			if(mSpeedFixed>0)
			{
				body.velocity=direction*mSpeedFixed;
			}
		}
	}
}
