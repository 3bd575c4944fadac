/*
 * Shows a 0–1 value as a percentage label, and on each launch moves lastTs to mark the value the
 * shot was fired with.
 */
using UnityEngine;

public class ShowProgressTex : MonoBehaviour {
	public UILabel	label;
	public Transform lastTs;
	private float offset;
	private float lastOffset;

	void Start () {
	}
	
	void Update () {
	}

	void OnEnable()
	{
		GameControl.onBallStartMove += OnBallStartMove;
	}
	
	void OnDisable()
	{
		GameControl.onBallStartMove -= OnBallStartMove;
	}
	
	void OnDestroy()
	{
		GameControl.onBallStartMove -= OnBallStartMove;
	}
	
	void OnSliderChange(float val)
	{
		offset = val;
		// The cast truncates, so 0.456 shows as "45%".
		label.text = (int)(val * 100) + "%";
	}

	void OnBallStartMove(GameObject obj)
	{
		//记录
		lastOffset = offset;
		// Uses 150 local units for a full value; for example, 0.4 places the marker at x 60.
		lastTs.localPosition = new Vector3(lastOffset * 150.0f, 0, 0);
	}
}
