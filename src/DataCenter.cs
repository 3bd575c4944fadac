/*
 * Stores progress in PlayerPrefs through static helpers: per-theme pass counts, per-pass scores
 * with a running theme total, and one-time flags. Init creates one holder object that persists
 * across scene loads.
 */
using UnityEngine;

public class DataCenter : MonoBehaviour {
	public static DataCenter dataCenter;

	public static int[,] mPassScore=new int[,]{
		{12200,12200,12200,12200,12350,12400,12500,12550,22450,22200,23450,23250,13400,12600,13100,22400,12500,12500,3400,12500},
		{12200,12200,12350,12200,13100,13100,12350,12400,12500,12550,12600,13100,13100,13100,13100,22450,22200,23450,23250,13400},
		{12200,12200,12350,12200,12350,12400,12500,12550,22450,22200,23450,23250,13400,12600,13100,22400,12500,12500,3400,12500},
		{12200,12200,12350,12200,12350,12400,12500,12550,22450,22200,23450,23250,13400,12600,13100,22400,12500,12500,3400,12500},
		{12200,12200,12350,12200,12350,12400,12500,12550,22450,22200,23450,23250,13400,12600,13100,22400,12500,12500,3400,12500}};
	public static string waitActiveWindow=string.Empty;
	
	void Awake()
	{
	}
	
	void Start () {
	}
	
	void Update () {
	
	}

	public static void Init()
	{
		// The holder is created only once and survives scene changes.
		if(dataCenter == null)
		{
			GameObject g = new GameObject();
			g.name = "_DataCenter";
			dataCenter = g.AddComponent<DataCenter>();
			DontDestroyOnLoad(g);
		}
	}
	
	public static int GetPassCountOfTheme(int theme)
	{
		return PlayerPrefs.GetInt("ThemePass"+theme,0);
	}
	
	public static void SetPassCountOfTheme(int theme,int themeCount)
	{
		// Only raises or keeps the stored count; a lower value is ignored.
		if(themeCount >= GetPassCountOfTheme(theme))
		{
			PlayerPrefs.SetInt("ThemePass"+theme,themeCount);
		}
	}
	
	public static int GetPassScore(int theme, int pass)
	{
		// Keys look like "1-2-5" for theme 2, pass 5; every key starts with "1".
		return PlayerPrefs.GetInt(1+ "-" + theme +"-" + pass,0);
	}
	
	public static void SetPassScore(int theme, int pass, int score)
	{
		PlayerPrefs.SetInt (1+"-" + theme + "-" + pass, score);
		int total = 0;
		// After each write the theme total is recomputed from passes 1 to 20, so a pass outside
		// that range is stored but not counted.
		for (int i = 1; i<=20; i++) {
			total += GetPassScore(theme,i);
		}
		PlayerPrefs.SetInt ("score"+theme, total);
	}
	
	public static int GetTheThemeCountScore(int theme)
	{
		return PlayerPrefs.GetInt("score"+theme,0);
	}
	
	public static bool GetEngageBeginnerPass()
	{
		return (PlayerPrefs.GetInt("EBState",0) == 1);
	}
	
	public static void SetEngageBeginnerPass()
	{
		PlayerPrefs.SetInt("EBState",1);
	}
	
	public static bool GetFindBook(string BookName)
	{
		return (PlayerPrefs.GetInt(BookName,0) == 1);
	}
	
	
	/// <summary>
	/// Books are keyed by name and marked with 1.
	/// </summary>
	public static void SetFindBook(string BookName)
	{
		PlayerPrefs.SetInt(BookName,1);
	}
	
}
