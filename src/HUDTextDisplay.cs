using UnityEngine;

/// <summary>
/// Shows a score as text over its object, on the label it holds.
/// </summary>
public class HUDTextDisplay : MonoBehaviour {
	public UILabel mLabel;

	public void AddDisplayTex(int score)
	{
		mLabel.text = score.ToString();
	}
}
