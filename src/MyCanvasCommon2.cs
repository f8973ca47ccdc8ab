/*
 * Another MyCanvas subclass; its Start and Update are both empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MyCanvasCommon2 : MyCanvas
{
    #region Unity Messages
    void Start () {
    }
	
    void Update() {
    }
    #endregion
}
