using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Turns distances into durations at a steady pace: time per distance.
    /// </summary>
    public class TimeCalculator
    {
        private readonly float distance, time;

        public TimeCalculator(float distance, float time)
        {
            this.distance = distance;
            this.time = time;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to) / distance * time;
        }
    }
}
