/*
 * A Slider that also raises onPointerDown and onPointerUp events carrying the slider's current
 * value, invoked after the base slider has handled the press or release.
 */
namespace UnityEngine.UI
{
    [AddComponentMenu("UI/CustomSlider", 33)]
    [RequireComponent(typeof(RectTransform))]
    public class CustomSlider:Slider
    {
        public SliderEvent onPointerDown;
        public SliderEvent onPointerUp;

        public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (onPointerDown != null)
            {
                onPointerDown.Invoke(this.value);
            }
        }
        
        public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            if (onPointerUp != null)
            {
                onPointerUp.Invoke(this.value);
            }
        }
    }
}
