/*
 * Replaces the system cursor with a texture drawn in OnGUI. Update picks pointer over UI or over
 * non-tower hits, and friendly over towers. It keeps the previous texture over creeps or when
 * nothing is hit.
 */
using UnityEngine;

[AddComponentMenu("TDTK/UI/CursorManager")]
public class CursorManager : MonoBehaviour{
	public Texture pointer;
	public Texture hostile;
	public Texture friendly;
	
	private Texture currentTexture;
	
	void Start(){
		Screen.showCursor=false;
		
		currentTexture=pointer;
	}
	
	/// <summary>
	/// Brings the system cursor back when this component stops.
	/// </summary>
	void OnDisable(){
		Screen.showCursor=true;
	}
	
	
	void Update(){
		Vector3 pos=Input.mousePosition;
		if( UIMenu.IsCursorOnUI(pos) ){
			currentTexture=pointer;
		}
		else{
			Ray ray=Camera.main.ScreenPointToRay(pos);
			
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)){
				if(hit.collider.gameObject.layer == LayerManager.LayerCreep()){
				}
				else if(hit.collider.gameObject.layer == LayerManager.LayerCreepF()){
				}
				else if(hit.collider.gameObject.layer == LayerManager.LayerTower()){
					currentTexture=friendly;
				}
				else{
					currentTexture=pointer;
				}
			}
		}
	}
	
	void OnGUI(){
		GUI.depth=0;
		Vector3 mPos=Input.mousePosition;
		// GUI space has y pointing down, so the mouse y is flipped. The 30×30 rect is centred on
		// the cursor.
		mPos.y=Screen.height-mPos.y;
		GUI.DrawTexture( new Rect(mPos.x-15, mPos.y-15, 30, 30), currentTexture, ScaleMode.ScaleToFit, true, 0);
	}
}
