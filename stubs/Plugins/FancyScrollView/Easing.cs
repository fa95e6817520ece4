// Stand-in for the EasingCore library used by FancyScrollView: a few easing curves for scroll animations.
namespace EasingCore
{
    /// <summary>
    /// Only seven curves here; EasingCore's Ease also has the sine, quart, quint, expo, circ, back,
    /// elastic and bounce families.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
    }

    public static class Easing
    {
        // Eased value of t in 0..1.
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                default:
                    return t;
            }
        }
    }
}
