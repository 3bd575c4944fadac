/*
 * On ball entry, squared speed is compared with mPowerForDestory, so a value of 4 means speed 2.
 * Faster balls destroy controlObj and lose the mCutPower fraction of their speed. Slower balls are
 * sent back at that reduced speed.
 */
using UnityEngine;

public class ColliderSlow_Destory : MonoBehaviour {
	public GameObject controlObj;
	public float mCutPower=0.1f;
	public float mPowerForDestory=1;	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="balls"){
			Rigidbody body=other.gameObject.rigidbody;
			if(body.velocity.sqrMagnitude>mPowerForDestory)
			{
				if(controlObj)
				{
					Destroy(controlObj);	
				}
				// A cut value outside the open range 0..1 leaves velocity unchanged.
				if( mCutPower>0 && mCutPower<1 )
				{
					body.velocity=body.velocity*(1-mCutPower);
				}
			}
			else
			{
				
				if( mCutPower>0 && mCutPower<1 )
				{
					body.velocity=body.velocity*(1-mCutPower)*-1;
				}
			}
		}
	}
}
