/*
 * Destroys its pentagon once it falls below y = -6.5, counting it down through
 * RemoveGoodPentagons.
 */
using UnityEngine;
using UnityEngine.Events;

public class PentagonController : MonoBehaviour
{
    public ShootPentagons mainScript;

    void Update()
    {
        if (transform.position.y < -6.5f)
        {
            mainScript.RemoveGoodPentagons();
            Destroy(gameObject);
        }
    }
}
