// Stand-in for the Beautify image-effect plug-in: the camera component the game turns on and off
// for bloom. Nothing is drawn here, so it only holds its enabled state.
using UnityEngine;

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
    }
}
