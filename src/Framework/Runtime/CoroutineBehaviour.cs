using UnityEngine;

namespace Framework.Runtime
{
    /// <summary>
    /// A host for coroutines of objects that are not MonoBehaviours; CoroutineManager lends them
    /// out and takes them back.
    /// </summary>
    public class CoroutineBehaviour : MonoBehaviour
    {
    }
}
