using UnityEngine;

/// <summary>
/// Adds no behaviour: Start and Update are both empty.
/// </summary>
public class Book_X : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
