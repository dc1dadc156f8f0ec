using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Interface
{
    /// <summary>
    /// How a mini-game ended, as the int handed to die().
    /// </summary>
    public enum FeedbackType
    {
        Die = 0,
        Good = 1,
        Neutral = 2
    }

    /// <summary>
    /// Base of every mini-game's main script. die() ends the mini-game and tells the host that runs
    /// it through GameEnded.
    /// </summary>
    public class MainGameScript : MonoBehaviour
    {
        public static event UnityAction<MainGameScript, int> GameEnded;

        public void die(int status)
        {
            Debug.Log(name + " ended: " + (FeedbackType)status);
            GameEnded?.Invoke(this, status);
        }
    }
}
