/*
 * Fixes the element type of MultiDimensionalArray to GameObject and to ObjectSequence as named
 * serializable classes, each constructor making a row of the given size.
 */
using System;
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.Visual
{
    [Serializable]
    public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
    {
        public MultiDimensionalGameObjectArray(int size) : base(size)
        {
        }
    }

    [Serializable]
    public class MultiDimensionalSpriteArray : MultiDimensionalArray<ObjectSequence>
    {
        public MultiDimensionalSpriteArray(int size) : base(size)
        {
        }
    }
}
