using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows one of its children at a time. It works as soon as it exists: the current child is the
    /// one the scene left active until setCurrentChildIndex picks another.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        private uint currentChildIndex;
        private bool indexKnown;

        public GameObject[] children
        {
            get
            {
                GameObject[] result = new GameObject[transform.childCount];
                for (int i = 0; i < result.Length; i++)
                    result[i] = transform.GetChild(i).gameObject;
                return result;
            }
        }

        public uint CurrentChildIndex
        {
            get
            {
                if (!indexKnown)
                {
                    GameObject[] all = children;
                    for (int i = all.Length - 1; i >= 0; i--)
                        if (all[i].activeSelf)
                            currentChildIndex = (uint)i;
                    indexKnown = true;
                }
                return currentChildIndex;
            }
        }

        public GameObject CurrentChild => children[CurrentChildIndex];

        public void setCurrentChildIndex(int index)
        {
            GameObject[] all = children;
            for (int i = 0; i < all.Length; i++)
                all[i].SetActive(i == index);
            currentChildIndex = (uint)index;
            indexKnown = true;
        }
    }
}
