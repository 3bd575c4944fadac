/*
 * Acts as a toggle. Start makes the parent's colour pulse in alpha, and each ball entering the
 * trigger flips state between 0 and 1. Each flip tweens target to the open or closed local point
 * over one second and swaps the parent's texture.
 */
using UnityEngine;

public class ColliderEvent : MonoBehaviour {
	public GameObject target;
	public Vector3 targetClosePoint;
	public Texture TextureClose;
	public Texture TextureOpen;
	public Vector3 targetOpenPoint;
	/// <summary>
	/// Only the values 0 and 1 do anything; with any other value, ball entries have no effect.
	/// </summary>
	public int state;
	private GameObject obj;
	// Use this for initialization
	void Start () {
		if(obj == null)
		{
			obj = transform.parent.gameObject;
			iTween.ColorTo(obj,iTween.Hash("a",0.5f,"time",0.5f,"easetype", iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag=="balls"&&target){
			if (state == 0) {
				state = 1;
				iTween.MoveTo(target,iTween.Hash("position",targetOpenPoint,"islocal",true,"time",1.0f,"easetype", iTween.EaseType.linear));
				obj.renderer.material.mainTexture = TextureOpen;
			}else if(state == 1){
				state = 0;
				iTween.MoveTo(target,iTween.Hash("position",targetClosePoint,"islocal",true,"time",1.0f,"easetype", iTween.EaseType.linear));
				obj.renderer.material.mainTexture = TextureClose;
			}
		}
	}
	void FinishEvented()
	{
	}
}
