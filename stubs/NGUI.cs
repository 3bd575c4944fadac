// Stand-in for the NGUI 2.x widgets the scripts call: they draw nothing but keep the state the
// scripts set; UISlider sends its change message as NGUI does.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
}

public class UISlicedSprite : UISprite { }

public class UITiledSprite : UISprite { }

public class UIGrid : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public Vector2 fullSize = new Vector2(100, 20);
	float mValue;

	/// <summary>Kept within 0..1; a change is sent to eventReceiver as functionName.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (eventReceiver != null) eventReceiver.SendMessage(functionName, v);
		}
	}
}
