using System;
using UnityEngine;

/// <summary>
/// The level's UI: the score label, the ball panel shown when a ball is to be chosen, and the pause
/// button. Its buttons send their click messages to this object.
/// </summary>
public class UIGame : MonoBehaviour {
	public delegate void SelectBallHandler(int index);
	public static event SelectBallHandler onSelectBall;

	public delegate void PauseHandler(Boolean pause);
	public static event PauseHandler onPauseE;

	public UILabel mScoreLabel;
	public GameObject mBallPanel;

	static UIGame sUIGame;
	static int mScore;
	Boolean mPause;

	void Awake()
	{
		sUIGame = this;
		// The score starts over in each level.
		mScore = 0;
		mScoreLabel.text = mScore.ToString();
		mBallPanel.SetActive(false);
	}

	void OnEnable()
	{
		GameControl.OnStateSelectBall += OnStateSelectBall;
	}

	void OnDisable()
	{
		GameControl.OnStateSelectBall -= OnStateSelectBall;
	}

	static public void IncreaseScore(int score)
	{
		mScore += score;
		sUIGame.mScoreLabel.text = mScore.ToString();
	}

	void OnStateSelectBall()
	{
		mBallPanel.SetActive(true);
	}

	//ball button click, with the ball's index.
	void OnBallClick(int index)
	{
		if (!mBallPanel.activeSelf)
			return;

		mBallPanel.SetActive(false);
		if (onSelectBall != null)
		{
			onSelectBall(index);
		}
	}

	//pause button click: pauses, or goes on.
	void OnPauseClick()
	{
		mPause = !mPause;
		Time.timeScale = mPause ? 0 : 1;
		if (onPauseE != null)
		{
			onPauseE(mPause);
		}
	}
}
