/*
 * Each frame copies the main camera's rotation, keeping this object screen-aligned.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour {
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		transform.rotation = Camera.main.transform.rotation;
	}
	
}
