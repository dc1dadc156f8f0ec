using System;

namespace EduUtils.Common
{
    /// <summary>
    /// An array that can stand in an array: a row of a two-dimensional table set in the inspector.
    /// </summary>
    [Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public T this[int index]
        {
            get => elements[index];
            set => elements[index] = value;
        }
    }
}
