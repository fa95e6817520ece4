/*
 * Declares an empty ScriptableObject type with no fields or behaviour of its own.
 */
using UnityEngine;

namespace GameMain.Runtime.Config;

public class PrefabEffectConfig : ScriptableObject
{
}
