/*
 * Contract with one parameterless GuideCallback method for implementers to provide.
 */
namespace UnityEngine.UI
{
    public interface IGuideActionFace
    {
        void GuideCallback();
    }
}
