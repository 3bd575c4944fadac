/*
 * When the window is enabled, it renames the children of three grids in sequence as "Book1",
 * "Book2", and so on. It then asks DataCenter.GetFindBook about each name. For each name that
 * returns true, it makes the Book_X sprite under that child fully transparent.
 */
using UnityEngine;

public class WindowBook : MonoBehaviour {


	public UIGrid passGrid;
	public UIGrid passGrid2;
	public UIGrid passGrid3;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnEnable (){
		for (int i=0; i<passGrid.transform.childCount; i++) {
			Transform tran = passGrid.transform.GetChild(i);
			tran.gameObject.name = "Book"+(i+1);
			Book_X bookX = tran.GetComponentInChildren<Book_X>();
			if(DataCenter.GetFindBook(tran.gameObject.name))
			{
				Color cc = bookX.GetComponent<UISprite>().color;
				// Only alpha is set to zero, keeping the RGB, so the Book_X sprite becomes
				// invisible.
				bookX.GetComponent<UISprite>().color = new Color(cc.r,cc.g,cc.b ,0);		
			}
			
		}
		
		// i starts at 8, so passGrid2's children are named from "Book9" and passGrid3's from
		// "Book17". These offsets are fixed and do not depend on how many children passGrid has.
		for (int i=8; i<8+passGrid2.transform.childCount; i++) {
			Transform tran = passGrid2.transform.GetChild(i-8);
			tran.gameObject.name = "Book"+(i+1);
			Book_X bookX = tran.GetComponentInChildren<Book_X>();
			if(DataCenter.GetFindBook(tran.gameObject.name))
			{
				Color cc = bookX.GetComponent<UISprite>().color;
				bookX.GetComponent<UISprite>().color = new Color(cc.r,cc.g,cc.b ,0);		
			}
			
		}
		
		for (int i=16; i<16+passGrid3.transform.childCount; i++) {
			Transform tran = passGrid3.transform.GetChild(i-16);
			tran.gameObject.name = "Book"+(i+1);
			Book_X bookX = tran.GetComponentInChildren<Book_X>();
			if(DataCenter.GetFindBook(tran.gameObject.name))
			{
				Color cc = bookX.GetComponent<UISprite>().color;
				bookX.GetComponent<UISprite>().color = new Color(cc.r,cc.g,cc.b ,0);		
			}
			
		}
		
	}
}
