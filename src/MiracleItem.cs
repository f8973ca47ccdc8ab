/*
 * Forwards a press on this item, or a drag onto it with the left mouse button held, to the cursor
 * manager for the selected player, passing miracleItemNo and a matching image name.
 */
using UnityEngine;

public class MiracleItem : MonoBehaviour {
	
	public int miracleItemNo;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// For item 3 the name is ImageMiracle3 when PlayerSelect is 0, and ImageMiracleMage3
	/// otherwise.
	/// </summary>
	public void pointerDown(){
		if(Global.saveData.PlayerSelect==0){
			GameObject.Find("MiracleMgr").GetComponent<MiracleMgr>().moveCursor(miracleItemNo,"ImageMiracle"+miracleItemNo);
		}else{
			GameObject.Find("MiracleMageMgr").GetComponent<MiracleMageMgr>().moveCursor(miracleItemNo,"ImageMiracleMage"+miracleItemNo);
		}
	}

	public void pointerEnter(){
		if(Input.GetMouseButton(0)){
			if(Global.saveData.PlayerSelect==0){
				GameObject.Find("MiracleMgr").GetComponent<MiracleMgr>().moveCursor(miracleItemNo,"ImageMiracle"+miracleItemNo);
			}else{
				GameObject.Find("MiracleMageMgr").GetComponent<MiracleMageMgr>().moveCursor(miracleItemNo,"ImageMiracleMage"+miracleItemNo);
			}
		}
	}

}
