/*
 * Rewards an object tagged "balls" for touching this object, through either a trigger entry or a
 * collision. Each path shows the score on the ball's HUDTextDisplay if it has one and adds
 * positive scores to UIGame. The sound plays only on the path that mIsTrigger selects.
 */
using UnityEngine;

public class ColliderAddScoreSound : MonoBehaviour {
	public int mScore=0;
	public AudioClip mColliderSound;
	public bool mIsTrigger=true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="balls"){
			HUDTextDisplay disPlayScore=other.gameObject.GetComponent<HUDTextDisplay>();
			if(disPlayScore)
			{
				disPlayScore.AddDisplayTex(mScore);
			}
			if(mScore>0)
			{
				UIGame.IncreaseScore(mScore);
			}
			
			if(mIsTrigger&&mColliderSound)
			{
				AudioManager.PlaySound(mColliderSound);
			}
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag=="balls"){
			HUDTextDisplay disPlayScore=collision.gameObject.GetComponent<HUDTextDisplay>();
			if(disPlayScore)
			{
				disPlayScore.AddDisplayTex(mScore);
			}
			if(mScore>0)
			{
				UIGame.IncreaseScore(mScore);
			}
			
			if(!mIsTrigger&&mColliderSound)
			{
				AudioManager.PlaySound(mColliderSound);
			}
		}
	}
}
