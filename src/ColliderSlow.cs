/*
 * Multiplies a ball's drag by slowPow while it is inside the trigger and restores the saved drag
 * on exit. At the default of 5, a drag of 0.5 becomes 2.5.
 */
using UnityEngine;

public class ColliderSlow : MonoBehaviour {
	public float slowPow=5;
	/// <summary>
	/// A single stored value that each entering ball overwrites.
	/// </summary>
	float lastDrag=0.5f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="balls"){
			Rigidbody body=other.gameObject.rigidbody;
			lastDrag=body.drag;
			body.drag=body.drag*slowPow;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag=="balls"){
			Rigidbody body=other.gameObject.rigidbody;
			body.drag=lastDrag;
		}
	}
}
