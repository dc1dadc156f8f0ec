using UnityEngine;
using EduUtils.Events;

public class CoalaBallController : MonoBehaviour {

	public WakeCoala mainScript;

	public Rigidbody2D thisRigidbody2D;

    //detect click
    void OnMouseDown()
	{
		// Ignores clicks once the level has been settled or the ball released.
		if (!mainScript.canClick) return;

		//if this is the first click, make this rigibody2d kinetic = false
		if (thisRigidbody2D.isKinematic) {
			thisRigidbody2D.isKinematic = false;
            //Stop double click
            mainScript.canClick = false;

			mainScript.DoClickSound ();
		}
	}	

	#region MonoBehaviour implementation

	void Update () {
        //check if coala ball is not fall
        if (transform.position.y <= -6.5f) {
            //if is fall fail
            mainScript.ResetLevel();
        }
	}

	#endregion
}
