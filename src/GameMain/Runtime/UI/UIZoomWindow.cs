/*
 * Shows the current role's two names and switches the camera view. Opening fires CameraScreen with
 * 2 through FireNow and clears Constant.IsVerticalScreen; closing sets the flag back and fires
 * CameraScreen with 1 the same way. The zoom button opens the main window. The share button fires
 * ClickSettingShare and then opens the Android share chooser with text from the language table.
 */
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIZoomWindow : UIWindow, IPointClick
    {
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            GameEntry.Event.FireNow(this, UIEvent.CameraScreen, 2);

            GameModel gameModel = GameEntry.Model.GetModel<GameModel>();
            RoleData data = gameModel.CurrentRole;
            // Without a current role the window stops here, leaving the name texts and the
            // IsVerticalScreen flag untouched, while OnClose still sets the flag to true.
            if (data == null)
            {
                return;
            }

            Utility.UGUIAPI.SetLanguage(m_Name1Text, data.GetRoleName());
            Utility.UGUIAPI.SetLanguage(m_Name2Text, data.GetRoleName2());

            // Paired with OnClose, which sets the flag back to true.
            Constant.IsVerticalScreen = false;
        }

        protected override void OnClose()
        {
            base.OnClose();

            Constant.IsVerticalScreen = true;

            GameEntry.Event.FireNow(this, UIEvent.CameraScreen, 1);
        }

        void OnClickZoomBtn()
        {
            GameEntry.UI.OpenWindow(UIInfo.UIMainWindow);
        }

        /// <summary>
        /// The event fires first. The share sheet then opens through Unity's AndroidJavaClass
        /// bridge, which works only in Android builds.
        /// </summary>
        void OnClickShareBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingShare);

            AndroidJavaClass intentClass;
            AndroidJavaObject currentActivity, intentObject;
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                intentClass = new AndroidJavaClass("android.content.Intent");
                // Builds an ACTION_SEND intent of type text/plain whose subject and body are
                // language entries 401023 and 401024. It wraps the intent in a chooser titled with
                // entry 401025 and starts it from the current Unity activity.
                intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                string strTitle = GameEntry.Table.Language.GetString(401023);
                string strContent = GameEntry.Table.Language.GetString(401024);
                intentObject.Call<AndroidJavaObject>("setType", "text/plain");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), strTitle);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), strContent);
                string chooserTitle = GameEntry.Table.Language.GetString(401025);
                AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, chooserTitle);
                currentActivity.Call("startActivity", chooser);
            }
        }

        #region 生成代码

        protected Text m_NameText { get; private set; }
        protected Text m_Name1Text { get; private set; }
        protected Text m_Name2Text { get; private set; }
        protected Button m_ZoomBtn { get; private set; }
        protected Button m_ShareBtn { get; private set; }
        protected RawImage m_CarRawImage { get; private set; }

        /// <summary>
        /// Widgets are bound by bridge index, so the prefab's bridge order must match these
        /// assignments.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_NameText = baseBridge.Texts[0];
            m_Name1Text = baseBridge.Texts[1];
            m_Name2Text = baseBridge.Texts[2];
            m_ZoomBtn = baseBridge.Buttons[0];
            m_ShareBtn = baseBridge.Buttons[1];
            m_CarRawImage = baseBridge.RawImages[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_NameText = null;
            m_Name1Text = null;
            m_Name2Text = null;
            m_ZoomBtn = null;
            m_ShareBtn = null;
            m_CarRawImage = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_ZoomBtn.gameObject)
            {
                OnClickZoomBtn();
                return;
            }

            if (button == m_ShareBtn.gameObject)
            {
                OnClickShareBtn();
                return;
            }
        }

        #endregion
    }
}
