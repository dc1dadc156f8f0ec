using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Shows the lives left: each active child is one life.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        /// <summary>
        /// Hides the last life still shown and returns how many are left.
        /// </summary>
        public int decreaseLifes()
        {
            int lifes = 0;
            Transform last = null;
            foreach (Transform life in transform)
            {
                if (life.gameObject.activeSelf)
                {
                    lifes++;
                    last = life;
                }
            }

            if (last == null)
                return 0;

            last.gameObject.SetActive(false);
            return lifes - 1;
        }
    }
}
