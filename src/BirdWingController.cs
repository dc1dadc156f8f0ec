/*
 * Each frame turns this object to face the mouse's world position, but only while the cursor is
 * right of x = -7.3.
 */
using UnityEngine;

public class BirdWingController : MonoBehaviour
{
    private Vector3 mousePos;

    // Update is called once per frame
    void Update()
    {
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0.0f;

        if ((mousePos.x > -7.3f))
        {
            transform.LookAt2D(mousePos);
        }
    }

}
