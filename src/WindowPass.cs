/*
 * When enabled with a current play theme above zero, it sets the title sprite, background sprite
 * and light color for that theme. It then restyles each button in passGrid as passes 1 onward and
 * in passGrid2 as passes 11 onward. Open passes get a number label and a score bar, and locked
 * passes get a blank "pass_2" look.
 */
using UnityEngine;

public class WindowPass : MonoBehaviour {

	
	 public string[]   ThemeNames;
	 public Color[]    ThemeColors;
	
	 public UISprite   ThemeName;
	 public UISprite   ThemeBGTheme;
	 public UISprite   ThemeBGLight;

	 // the buttons grid
	 public UIGrid     passGrid;
	 public UIGrid     passGrid2;
	
	
	public Color[] ButtonColor;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDisable()
	{
	}
	
	void OnEnable ()
	{
		// Theme numbers start at 1, and every theme-indexed array is read at theme-1.
		if (UIMenu.GetCurPlayTheme() <= 0) {
			return;
		}
		Debug.Log("theme:"+UIMenu.GetCurPlayTheme());
		ThemeName.spriteName  =  ThemeNames[UIMenu.GetCurPlayTheme()-1];
		ThemeBGTheme.spriteName  = "theme" + UIMenu.GetCurPlayTheme();
		ThemeBGLight.color    =  ThemeColors[UIMenu.GetCurPlayTheme()-1];

		var passCount  = DataCenter.GetPassCountOfTheme(UIMenu.GetCurPlayTheme());
		
		for (int i=0; i<passGrid.transform.childCount; i++) {
			Transform tran = passGrid.transform.GetChild(i);
			tran.gameObject.name = "1-" + UIMenu.GetCurPlayTheme()+"-"+(i+1);
			
			UISlicedSprite Spcom = tran.GetComponentInChildren<UISlicedSprite>();
			  
			 // Resets to white first, so a locked pass does not keep a theme color left from an
			 // earlier enable.
			 Spcom.color  = Color.white;
			
			 UILabel label = tran.GetComponentInChildren<UILabel>();
			
			UITiledSprite passUI = tran.GetComponentInChildren<UITiledSprite>();
			// Open passes are those whose index is at most passCount, so with passCount 3 the
			// buttons for passes 1 to 4 are open.
			if(i<= passCount)
			{
				Spcom.color = ButtonColor[UIMenu.GetCurPlayTheme()-1];
				Spcom.spriteName = "pass_1";
				label.text = (i+1).ToString();
				
				var score  = DataCenter.GetPassScore (UIMenu.GetCurPlayTheme(),i+1);
				
				// Multiplying by 1.0f forces float division. For example, a score of 70 against an
				// mPassScore entry of 100 gives 0.7.
				var passPro = score*1.0f/ DataCenter.mPassScore[UIMenu.GetCurPlayTheme()-1,i];
			
				// Snaps the ratio to four bar levels. Above 0.99 gives full, 0.7 becomes 0.66, and
				// anything at or below 0.32 still shows 0.15.
				if(passPro > 0.99f)
					passPro = 1.0f;
				else if(passPro > 0.65f)
					passPro = 0.66f;
				else if(passPro >0.32f)
					passPro = 0.33f;
				else
					passPro = 0.15f;
				
				 // The bar width is 85 times the level, so 0.66 gives 56.1; the y scale is kept.
				 passUI.transform.localScale = new Vector3(85f*passPro,passUI.transform.localScale.y,1);
			}
			else
			{
				// Zero width hides the score bar on locked passes.
				passUI.transform.localScale = new Vector3(0f,passUI.transform.localScale.y,1);
				label.text = string.Empty;
				Spcom.spriteName = "pass_2";
			}
			
			UIButton com=tran.GetComponent<UIButton>();
			// Copies the sprite color into the button's normal color, so the button keeps this
			// color in its idle state.
			com.defaultColor = Spcom.color;
			
		}
			
		// i starts at 10, so this grid's children are named as passes 11 onward, compared with
		// passCount and read from mPassScore column 10 onward.
		for (int i=10; i<passGrid2.transform.childCount+10; i++) {
			Transform tran = passGrid2.transform.GetChild(i-10);
			
			tran.gameObject.name = "1-" + UIMenu.GetCurPlayTheme()+"-"+(i+1);
			
			  UISlicedSprite Spcom = tran.GetComponentInChildren<UISlicedSprite>();
			  
			  Spcom.color  = Color.white;
				
				 UILabel label = tran.GetComponentInChildren<UILabel>();
				
				UITiledSprite passUI = tran.GetComponentInChildren<UITiledSprite>();
				if(i<= passCount)
				{
					Spcom.color = ButtonColor[UIMenu.GetCurPlayTheme()-1];
					Spcom.spriteName = "pass_1";
					label.text = (i+1).ToString();
					
					var score  = DataCenter.GetPassScore (UIMenu.GetCurPlayTheme(),i+1);
					
					var passPro = score*1.0f/ DataCenter.mPassScore[UIMenu.GetCurPlayTheme()-1,i];
				
					if(passPro > 0.99f)
						passPro = 1.0f;
					else if(passPro > 0.65f)
						passPro = 0.66f;
					else if(passPro >0.32f)
						passPro = 0.33f;
					else
						passPro = 0.15f;
					
				     passUI.transform.localScale = new Vector3(85f*passPro,passUI.transform.localScale.y,1);
				}
				else
				{
					passUI.transform.localScale = new Vector3(0f,passUI.transform.localScale.y,1);
					label.text = string.Empty;
					Spcom.spriteName = "pass_2";
				}
				
				UIButton com=tran.GetComponent<UIButton>();
				com.defaultColor = Spcom.color;
		}
		
	}
}
