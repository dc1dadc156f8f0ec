/*
 * Each click toggles whether the object follows the cursor, placed at its world position on z = 0,
 * but only while WakeCoala.canClick is true.
 */
using UnityEngine;

public class CoalaItemController : MonoBehaviour {

	public WakeCoala mainScript;

	private bool isFollowingMouse = false;
	private Vector3 mousePos;


	void OnMouseDown()
	{
		if (!mainScript.canClick) return;
		isFollowingMouse = !isFollowingMouse;
	}

	void Update () {
		if (!mainScript.canClick) return;

		if (isFollowingMouse) {
			mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			mousePos.z = 0;
			transform.position = mousePos;
		}
	}


}
