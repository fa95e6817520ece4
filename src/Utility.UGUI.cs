/*
 * Null-guarded setters for Unity UI components, plus helpers for localised text, atlas sprite
 * loading and pointer-over-UI checks. Each setter returns silently when the target component is
 * null, so callers can pass references that may be missing or destroyed. The localisation methods
 * get a TextExtend component on the Text and pass it the key, line index and arguments.
 * LoadImageInAtlas parses an "atlas.sprite" string, loads the atlas through GameEntry.Resource and
 * sets the sprite in the load callback.
 */
using uui = UnityEngine.UI;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// UGUI相关实用接口封装
    /// </summary>
    public class UGUIAPI
    {
        public static void SetText(uui.Text uiText, object content)
        {
            if (null != uiText)
            {
                // Assigns only when the string differs, so repeated calls with the same value
                // leave the component untouched.
                if (uiText.text != content.ToString())
                {
                    uiText.text = content.ToString();
                }
            }
        }

        /// <summary>
        /// 多语言方式设置文本内容
        /// </summary>
        /// <param name="uiText"></param>
        /// <param name="textKey"></param>
        public static void SetLanguage(uui.Text uiText, int textKey)
        {
            if (null != uiText)
            {
                uui.TextExtend textExtend = uiText.GetOrAddComponent<uui.TextExtend>();
                textExtend.SetText(textKey);
            }
        }

        /// <summary>
        /// 多语言方式设置文本内容,可以添加多条数据
        /// </summary>
        /// <param name="uiText"></param>
        /// <param name="textKey"></param>
        /// <param name="args"></param>
        public static void SetLanguage(uui.Text uiText, int textKey, params object[] args)
        {
            if (null != uiText)
            {
                uui.TextExtend textExtend = uiText.GetOrAddComponent<uui.TextExtend>();
                // -1 is passed as the line index, the same slot that SetLanguageLine fills with
                // its lineIdx argument.
                textExtend.SetText(textKey, -1, args);
            }
        }

        /// <summary>
        /// 多语言方式设置文本内容,可以添加多条数据
        /// </summary>
        /// <param name="uiText"></param>
        /// <param name="textKey"></param>
        /// <param name="lineIdx"></param>
        /// <param name="args"></param>
        public static void SetLanguageLine(uui.Text uiText, int textKey, int lineIdx, params object[] args)
        {
            if (null != uiText)
            {
                uui.TextExtend textExtend = uiText.GetOrAddComponent<uui.TextExtend>();
                textExtend.SetText(textKey, lineIdx, args);
            }
        }

        public static void SetRichLanguage(uui.Text uiText, int textKey, int nameKey)
        {
            if (null != uiText)
            {
                uui.TextExtend textExtend = uiText.GetOrAddComponent<uui.TextExtend>();
                textExtend.SetRich(textKey, nameKey);
            }
        }

        public static void SetRichLanguage(uui.Text uiText, int textKey, int nameKey, params object[] args)
        {
            if (null != uiText)
            {
                uui.TextExtend textExtend = uiText.GetOrAddComponent<uui.TextExtend>();
                // As with SetLanguage, -1 fills the line-index slot that SetRichLanguageLine sets
                // explicitly; nameKey is passed through as a second key.
                textExtend.SetRich(textKey, nameKey, -1, args);
            }
        }

        public static void SetRichLanguageLine(uui.Text uiText, int textKey, int nameKey, int lineIdx, params object[] args)
        {
            if (null != uiText)
            {
                uui.TextExtend textExtend = uiText.GetOrAddComponent<uui.TextExtend>();
                textExtend.SetRich(textKey, nameKey, lineIdx, args);
            }
        }

        public static void SetImage(uui.Image image, Sprite sprite, bool nativeSize = false)
        {
            if (image == null)
            {
                return;
            }

            image.sprite = sprite;
            if (nativeSize)
            {
                // SetNativeSize runs after the sprite is assigned, so the Image is sized to the
                // new sprite.
                image.SetNativeSize();
            }
        }

        public static void SetRawImage(uui.RawImage rawImage, Texture texture, bool nativeSize)
        {
            if (rawImage == null)
            {
                return;
            }

            rawImage.texture = texture;
            if (nativeSize)
            {
                rawImage.SetNativeSize();
            }
        }

        public static void SetSlider(uui.Slider slider, float value)
        {
            if (null != slider)
            {
                // Clamps to 0..1 whatever the slider's minValue and maxValue are, so 1.4 becomes 1
                // and -0.2 becomes 0.
                slider.value = Mathf.Clamp01(value);
            }
        }

        public static void SetToggle(uui.Toggle toggle, bool value)
        {
            if (null != toggle)
            {
                toggle.isOn = value;
            }
        }

        public static void SetToggleGroup(uui.Toggle toggle, uui.ToggleGroup group)
        {
            if (null != toggle)
            {
                toggle.group = group;
            }
        }

        public static void SetColor(uui.Graphic graphic, Color color)
        {
            if (graphic != null)
            {
                graphic.color = color;
            }
        }

        public static void SetInput(uui.InputField input, string text)
        {
            if (input != null)
            {
                input.text = text;
            }
        }

        public static void SetButtonEnabled(uui.Selectable selectable, bool enabled)
        {
            if (selectable != null)
            {
                selectable.interactable = enabled;
            }
        }

        public static void SetAlpha(CanvasGroup group, float alpha)
        {
            if (group != null)
            {
                // Assigns only when the value changes.
                if (group.alpha != alpha)
                {
                    group.alpha = alpha;
                }
            }
        }

        public static void SetAlpha(uui.Graphic graphic, float alpha)
        {
            if (graphic != null)
            {
                // Graphic.color returns a struct copy, so the alpha is changed by building a new
                // Color that keeps the current red, green and blue.
                graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, alpha);
            }
        }

        public static void SetImageFill(uui.Image image, float fillAmount)
        {
            if (image != null)
            {
                image.fillAmount = fillAmount;
            }
        }

        public static GameObject GetOverUI(uui.GraphicRaycaster gr, UnityEngine.EventSystems.PointerEventData eventData)
        {
            System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> list = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
            // Builds a new list on every call. Only the first entry the raycaster added is
            // returned, or null when nothing under the pointer was hit.
            gr.Raycast(eventData, list);
            if (list.Count != 0)
            {
                return list[0].gameObject;
            }

            return null;
        }

        /// <summary>
        ///  调整组件大小和位置:充满(UI组件常用)
        /// </summary>
        /// <param name="rectTransform"></param>
        public static void SetFullScreen(RectTransform rectTransform)
        {
            if (null != rectTransform)
            {
                // Anchors at the parent's corners with zero offsets make the rect fill its parent
                // exactly.
                rectTransform.anchorMin = Vector2.zero;
                rectTransform.anchorMax = Vector2.one;
                rectTransform.offsetMin = Vector2.zero;
                rectTransform.offsetMax = Vector2.zero;
                rectTransform.anchoredPosition = Vector2.zero;
            }
        }

        public static void SetOutScreen(RectTransform rectTransform)
        {
            if (null != rectTransform)
            {
                // The size is read before the anchors move to the centre and is written back
                // afterwards. The local x is then set to -90000, placing the object far off to the
                // left.
                Vector2 size = rectTransform.sizeDelta;
                rectTransform.anchorMin = Vector2.one * 0.5f;
                rectTransform.anchorMax = Vector2.one * 0.5f;
                rectTransform.sizeDelta = size;
                rectTransform.transform.localPosition = new Vector3(-90000, 0, 0);
            }
        }

        /// <summary>
        /// 加载指定的UI图片
        /// </summary>
        /// <param name="atlasPathDotSpriteName">Image图集路径.图片名称</param>
        public static void LoadImageInAtlas(uui.Image img, string atlasPathDotSpriteName, bool nativeSize = false)
        {
            //解析atlasPath.spriteName字符串
            string[] arr = atlasPathDotSpriteName.Split('.');
            // The input must split into exactly two parts on '.'. For example, "Common.icon" loads
            // sprite "icon" from "Atlas/Common.spriteatlas", while input with any other number of
            // dots returns without doing anything.
            if (arr.Length != 2)
            {
                return;
            }

            string spritename = arr[1];

            string atlasPath = Utility.TextAPI.Format("Atlas/{0}.spriteatlas", arr[0]);

            // The atlas path is passed as userData so the callback can unload the same asset;
            // spritename, img and nativeSize are captured by the lambda.
            GameEntry.Resource.LoadAsset(atlasPath, typeof(UnityEngine.U2D.SpriteAtlas), atlasPath,
                (asset, userData) =>
                {
                    UnityEngine.U2D.SpriteAtlas altas = asset as UnityEngine.U2D.SpriteAtlas;
                    string fileName = userData as string;

                    //图集不存在
                    if (null == altas || !fileName.Contains(altas.name) || null == img)
                    {
                        GameEntry.Resource.UnloadAsset(fileName);
                        return;
                    }

                    Sprite sprite = altas.GetSprite(spritename);
                    UGUIAPI.SetImage(img, sprite, nativeSize);

                    // The atlas is released right after the sprite is assigned, just as it is on
                    // the failure path above.
                    GameEntry.Resource.UnloadAsset(fileName);
                });
        }

        /// <summary>
        /// 判断当前指针是否在UGUI之上
        /// </summary>
        /// <returns></returns>
        public static bool IsPointerOverGameObject(int fingerId = 0)
        {
            bool ret = false;
            if (UnityEngine.EventSystems.EventSystem.current == null)
            {
                return ret;
            }

            // On Android and iOS, the check is made for the given touch fingerId. On every other
            // platform, the parameterless form is used, which checks the mouse pointer.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    ret = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerId);
                    break;
                default:
                    ret = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
                    break;
            }
            return ret;
        }
    }
}
