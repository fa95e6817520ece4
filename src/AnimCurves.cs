/*
 * Exposes a shared spin curve through a static instance assigned when Start runs.
 */
using UnityEngine;
public class AnimCurves : MonoBehaviour
{
    public AnimationCurve SpinCurve;
 
    public static AnimCurves Instance { get; private set; }
 
    void Start()
    {
        Instance = this;
    }
}
