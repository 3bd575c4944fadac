using UnityEngine;

/// <summary>
/// The menu scene's UI: a theme button opens WindowPass for that theme, and a window that another
/// scene asked for (DataCenter.waitActiveWindow) opens when the menu starts.
/// </summary>
public class UIMenu : MonoBehaviour {
	public GameObject mWindowPass;
	public GameObject mWindowBook;

	static int mCurPlayTheme;

	void Awake()
	{
		mCurPlayTheme = 0;
	}

	void Start()
	{
		foreach (GameObject window in new GameObject[]{mWindowPass, mWindowBook})
		{
			if (window.name == DataCenter.waitActiveWindow)
			{
				window.SetActive(true);
			}
		}
		DataCenter.waitActiveWindow = string.Empty;
	}

	//theme button click, with the theme's number (1 to 5).
	void OnThemeClick(int theme)
	{
		mCurPlayTheme = theme;
		// WindowPass draws itself in OnEnable.
		mWindowPass.SetActive(false);
		mWindowPass.SetActive(true);
	}

	public static int GetCurPlayTheme()
	{
		return mCurPlayTheme;
	}

	public static bool IsCursorOnUI(Vector3 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		RaycastHit hit;
		return Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerManager.LayerUI());
	}
}
