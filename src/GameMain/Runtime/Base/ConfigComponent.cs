/*
 * Hosts application configuration in the scene: it initialises the config service on Awake and
 * reacts to three application events while enabled. Camera bloom events toggle the Beautify effect
 * on the main camera. Device config events look up the device's table entry to set resolution and
 * target frame rate, and resolution events apply a pixel type directly; both of those paths end in
 * SetResolution. Handlers are subscribed in OnEnable and unsubscribed in OnDisable, so each enable
 * pairs with one removal.
 */
using Framework.Runtime;
using Framework.Runtime.Config;
using UnityEngine;

namespace GameMain.Runtime.Base
{
    [DisallowMultipleComponent]
    public class ConfigComponent : MonoBehaviour
    {
        [SerializeField] 
        private bool m_LocalConfig;

        [SerializeField]
        private GameChannel m_GameChannel;

        [SerializeField]
        private bool m_DebugModeIsEnabled;

        [SerializeField] 
        private string m_AppDownloadUrl;
        
        [SerializeField] 
        private string m_CheckVersionUrl;

        [SerializeField]
        private bool m_ResUpdateIsEnabled;
        
        [SerializeField]
        private bool m_GuideIsEnabled;

        private void Awake()
        {
            GameEntry.Config.Initialize();
        }

        private void OnEnable()
        {
            GameEntry.Event.Subscribe(ApplicationEvent.CameraBloom, OnCameraBloom);
            GameEntry.Event.Subscribe(ApplicationEvent.DeviceConfig, OnDeviceConfig);
            GameEntry.Event.Subscribe(ApplicationEvent.ScreenResolution, OnScreenResolution);
        }

        private void OnDisable()
        {
            GameEntry.Event.Unsubscribe(ApplicationEvent.CameraBloom, OnCameraBloom);
            GameEntry.Event.Unsubscribe(ApplicationEvent.DeviceConfig, OnDeviceConfig);
            GameEntry.Event.Unsubscribe(ApplicationEvent.ScreenResolution, OnScreenResolution);
        }

        /// <summary>
        /// Turns the Beautify effect on the main camera on or off; the event data is the close
        /// flag (true turns it off).
        /// </summary>
        private void OnCameraBloom(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            // Events whose payload is not a bool are ignored.
            var args = eventArgs as EventData<bool>;
            if (args == null) return;
            if (Camera.main == null) return; // 防止第一次主相机还没就绪时会报错
            var bloomEffect = Camera.main.GetComponent<BeautifyEffect.Beautify>();
            if (bloomEffect != null)
            {
                Utility.UnityAPI.SetEnabled(bloomEffect, !args.Data);
            }
        }

        private void OnDeviceConfig(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            Debug.Log("GPU " + SystemInfo.graphicsDeviceName);
            
            // When no device entry matches, resolution and frame rate stay unchanged.
            var mobileType = GameEntry.Table.MobileType.GetDeviceConfig();
            if (mobileType != null)
            {
                GameEntry.Config.SetMobileType(mobileType);
                SetResolution((EPixelType)mobileType.ScreenPixel);

                // A zero or negative FPS in the table falls back to 30.
                if (mobileType.FPS <= 0)
                {
                    Application.targetFrameRate = 30;
                }
                else
                {
                    Application.targetFrameRate = mobileType.FPS;
                }
                Debug.Log("设备配置 : " + Utility.JsonUtils.ToJson(mobileType));
            }
        }
        
        private void OnScreenResolution(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            var args = eventArgs as EventData<int>;
            if (args == null) return;

            var pixelType = (EPixelType) args.Data;
            SetResolution(pixelType);
        }
        
        /// <summary>
        /// Any EPixelType other than None is taken as the target width in pixels, and the height
        /// keeps the current aspect ratio: on a 2400x1080 screen, a value of 1280 gives
        /// 1280*(1080/2400) = 576. None keeps the current size, and full screen is always
        /// requested.
        /// </summary>
        private void SetResolution(EPixelType pixelType)
        {
            var width = Screen.width;
            var height = Screen.height;
            switch (pixelType)
            {
                case EPixelType.None:
                    break;
                default:
                    width = (int)pixelType;
                    height = (int)(width * (Screen.height / (float)Screen.width));
                    break;
            }
            Screen.SetResolution(width, height, true);
            GameEntry.Logger.Info("屏幕分辨率: " + width);
        }
    }
}
