using UnityEngine;

namespace EduUtils.Visual
{
    public static class Geom
    {
        /// <summary>
        /// Sends the object's Rigidbody2D from one point toward another with a force of velocity.
        /// </summary>
        public static void launchObj(GameObject obj, Vector3 from, Vector3 to, float velocity)
        {
            Vector2 direction = (to - from).normalized;
            obj.GetComponent<Rigidbody2D>().AddForce(direction * velocity);
        }
    }
}
