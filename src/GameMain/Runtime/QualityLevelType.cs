/*
 * Six quality levels, from Fastest at zero to Fantastic at five.
 */
using UnityEngine;

namespace GameMain.Runtime
{
    public enum QualityLevelType
    {
        Fastest,
        Fast,
        Simple,
        Good,
        Beautiful,
        Fantastic,
    }
}
