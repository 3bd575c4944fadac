using UnityEngine;

public class ColliderGold : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any collider entering destroys this object, not only the ball.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		Destroy(this.gameObject);
	}
}
