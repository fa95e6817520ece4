/*
 * Bundles finger and zoom callbacks as public delegate fields. Unassigned fields are null, so
 * check them before invoking.
 */
using System;

namespace GameMain.Runtime.Common;

public class TouchEvent
{
    public Action OnFingerStart;

    public Action OnFingerFinish;

    public Action<float> OnFinger;

    public Action OnZoomStart;

    public Action OnZoomFinish;

    public Action<float> OnZoomFinger;
}
