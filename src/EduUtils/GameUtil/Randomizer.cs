using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws ints from min to max, both included. A unique draw gives no value again before all the
    /// others have come, then starts over. A draw is unique when the randomizer was made unique or
    /// the call asks for it.
    /// </summary>
    public class Randomizer
    {
        private readonly int min, max;
        private readonly bool unique;
        private readonly List<int> notDrawn = new List<int>();

        public Randomizer(int min, int max, bool unique)
        {
            this.min = min;
            this.max = max;
            this.unique = unique;
        }

        /// <summary>
        /// Draws an index into items.
        /// </summary>
        public Randomizer(GameObject[] items, bool unique) : this(0, items.Length - 1, unique)
        {
        }

        public int getRandom()
        {
            return getRandom(unique);
        }

        public int getRandom(bool unique)
        {
            if (!unique && !this.unique)
                return Random.Range(min, max + 1);

            if (notDrawn.Count == 0)
                for (int i = min; i <= max; i++)
                    notDrawn.Add(i);

            int index = Random.Range(0, notDrawn.Count);
            int value = notDrawn[index];
            notDrawn.RemoveAt(index);
            return value;
        }
    }
}
