/*
 * Shows a bobbing marker whenever a ball is created. The ball's index chooses an entry that sets
 * the marker's position, facing and the UI object shown with it, and the marker hides itself after
 * contime seconds.
 */
using UnityEngine;

public class PaoPaoManager : MonoBehaviour {
	[System.Serializable]
	public class PaoPaoDataInfo
	{
		public Vector3 startPos;
		public bool bForX;
		public GameObject UiObj;
	}

	public PaoPaoDataInfo[] dataInfo;

	/// <summary>
	/// Seconds since the marker was last shown or hidden.
	/// </summary>
	private float alTime;
	public float contime = 3f;
	// Use this for initialization
	void Start () {
		foreach(PaoPaoDataInfo item in dataInfo)
		{
			item.UiObj.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		alTime += Time.deltaTime;

		// Once contime passes while visible, hides the renderer, stops the tween and hides every
		// UiObj.
		if(this.renderer.enabled && alTime > contime)
		{
			alTime = 0;
			this.renderer.enabled = false;
			iTween.Stop(gameObject);
			foreach(PaoPaoDataInfo item in dataInfo)
			{
				item.UiObj.SetActive(false);
			}

		}
	}

	void OnEnable() 
	{
		GameControl.OnTheBallCreated += OnTheBallCreated;
	}

	void OnDisable()
	{
		GameControl.OnTheBallCreated -= OnTheBallCreated;
	}

	void OnDestory()
	{
		GameControl.OnTheBallCreated -= OnTheBallCreated;
	}

	void OnTheBallCreated(int index)
	{
		// An index at or beyond dataInfo.Length shows nothing.
		if(index < dataInfo.Length)
		{
			this.renderer.enabled = true;

			this.transform.localPosition = dataInfo[index].startPos;

			alTime = 0;

			dataInfo[index].UiObj.SetActive(true);

			// bForX selects the axis. The marker either faces 224 degrees and ping-pongs 0.5 along
			// local x, or faces 134 degrees and ping-pongs 0.5 along local z.
			if(dataInfo[index].bForX)
			{
				this.transform.eulerAngles = new Vector3(0, 224, 0);
				iTween.MoveTo(this.gameObject, iTween.Hash("x", this.transform.localPosition.x - 0.5f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
			}
			else
			{
				this.transform.eulerAngles = new Vector3(0, 134, 0);
				iTween.MoveTo(this.gameObject, iTween.Hash("z", this.transform.localPosition.z - 0.5f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
			}
		}
	}
}
