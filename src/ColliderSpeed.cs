using UnityEngine;

public class ColliderSpeed : MonoBehaviour {
	
	public float mIncreasePower=1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="balls"){
			Rigidbody body=other.gameObject.rigidbody;
			// Multiplies the speed by 1+mIncreasePower, so 1 doubles it. Zero or negative values
			// do nothing.
			if(mIncreasePower>0)
			{
				
				body.velocity=body.velocity*(1+mIncreasePower);
			}
		}
	}
}
