/*
 * Direction values 0, 1, 2, 4 and 8, so each one except None occupies its own bit.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

namespace BrateLix.Scene.Common
{
    public enum MovementDirection
    {
        None = 0,
        Forward = 1,
        Backward = 2,
        Left = 4,
        Right = 8
    }
}
