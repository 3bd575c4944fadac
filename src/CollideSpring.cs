using UnityEngine;

public class CollideSpring : MonoBehaviour {
	public float mIncreasePower=0.1f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Leaving contact scales the ball's speed by 1+mIncreasePower (0.1 gives 110%), then forces
	/// its vertical speed to -1.
	/// </summary>
	void OnCollisionExit(Collision collisionInfo) {
		if(collisionInfo.gameObject.tag=="balls"){
			Rigidbody body=collisionInfo.gameObject.rigidbody;
			body.velocity=body.velocity*(1+mIncreasePower);
			body.velocity=new Vector3(body.velocity.x, -1, body.velocity.z);
		}
	}
}
