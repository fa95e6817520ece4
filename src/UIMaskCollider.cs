using DG.Tweening;
using Framework;
using GameMain;
using UnityEngine;
using UnityEngine.EventSystems;
using Utility;

/// <summary>
/// A MonoBehaviour holding a close flag, a start position and a start time, with pointer-down and
/// pointer-up methods that have empty bodies.
/// </summary>
public class UIMaskCollider : MonoBehaviour
{
    private bool isCloseUI = false;
    private Vector3 startPos = new Vector3();
    private float startTime = float.MaxValue;

    public void OnPointerDown()
    {
    }

    public void OnPointerUp()
    {
    }
}
