/*
 * First procedure of the launch scene. On entry it starts file, resource, localization, ad,
 * platform and device-model setup, with each completion callback setting its own flag, and listens
 * for the logo video's end event. OnExecute waits until all five flags are true, then opens the
 * background and launch windows once; when the launch window's open callback runs, it fires
 * LogoVideoDestory and a later frame changes to CheckAppVersion. A missing user account resets the
 * stored first-launch time to -1, which ProcedureMain reads as a fresh install.
 */
using Framework.Runtime;
using Framework.Runtime.Procedure;

namespace GameMain.Runtime.Procedure.Launch
{
    public class ProcedureLaunch : ProcedureBase
    {
        private bool InitAssetFinish;

        private bool ShowUIFinish;

        private bool AssetLoadFinish;

        private bool LocalizationLoadFinish;

        private bool IsLoadUI = false;

        private bool m_IsLogoFinish = false;
        private bool m_IsDevideModel = false;

        public override int Id { get { return ProcedureDefine.Launch; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            GameEntry.Event.Subscribe(EventID.LogoVideoFinish, OnVideoFinish);

            // Every flag is cleared on entry so a re-entry waits for fresh callbacks; a flag left
            // true would let OnExecute pass that load without waiting.
            IsLoadUI = false;
            ShowUIFinish = false;
            InitAssetFinish = false;
            AssetLoadFinish = false;
            LocalizationLoadFinish = false;
            m_IsLogoFinish = false;
            m_IsDevideModel = false;

            GameEntry.File.Initialize();//文件系统
            GameEntry.Resource.InitResources(InitResourceFinish);//加载ab信息
            int languageType = GameEntry.Setting.GetInt(EGameConfig.Language, -1);
            // -1 means no saved language: the system-based default is saved so later launches read
            // it instead.
            if (languageType == -1)
            {
                languageType = (int)DefaultConfig.GetLanguageTypeBySystem();
                GameEntry.Setting.SetInt(EGameConfig.Language, languageType);
            }
            GameEntry.Localization.SetLanguageType((Framework.Runtime.Localization.LanguageType)languageType);
            GameEntry.Localization.LoadAssetList(LoadAssetListFinish);
            GameEntry.Localization.LoadLocalization(LoadLocalizationFinish);

            AD.InitAD();

            PlatformManager.GetInstance().Init();

            GameEntry.Table.MobileType.LoadTable(LoadDeviceModel);//加载特殊机型表

            string userAccount = GameEntry.Setting.GetString(EGameConfig.UserAccount, "-1");
            // No stored account means the first-launch time is forced to -1, even if an old
            // timestamp exists.
            if (userAccount == "-1")
            {
                GameEntry.Setting.SetString(EGameConfig.FirstLauchTime, "-1");
            }
        }

        protected override void OnExecute(float elapseSeconds, float realElapseSeconds)
        {
            base.OnExecute(elapseSeconds, realElapseSeconds);
            // The five waits are independent, so their order here does not matter; any one false
            // keeps the procedure waiting.
            if (!AssetLoadFinish)
            {
                return;
            }
            if (!LocalizationLoadFinish)
            {
                return;
            }
            if (!InitAssetFinish)
            {
                return;
            }
            if (!m_IsLogoFinish)
            {
                return;
            }
            if (!m_IsDevideModel)
            {
                return;
            }

            // LoadLaunchUI sets IsLoadUI first, so the two windows open only once while
            // ShowUIFinish stays false.
            if (!IsLoadUI)
            {
                LoadLaunchUI();
            }
            if (ShowUIFinish)
            {
                GameEntry.Procedure.Change(ProcedureDefine.CheckAppVersion);
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            GameEntry.Event.Unsubscribe(EventID.LogoVideoFinish, OnVideoFinish);
        }


        void InitResourceFinish()
        {
            if (InitAssetFinish)
            {
                return;
            }
            InitAssetFinish = true;
        }

        void LoadAssetListFinish()
        {
            AssetLoadFinish = true;
        }

        void LoadLocalizationFinish()
        {
            LocalizationLoadFinish = true;
        }

        void LoadLaunchUI()
        {
            IsLoadUI = true;
            GameEntry.UI.OpenWindow(UIInfo.UIBGWindow);
            GameEntry.UI.OpenWindow(UIInfo.UILaunchWindow, null, () =>
            {
                // ShowUIFinish is only set here, so the change to CheckAppVersion waits for the
                // launch window's open callback.
                ShowUIFinish = true;
                GameEntry.Event.Fire(this, EventID.LogoVideoDestory);
            });
        }

        void LoadDeviceModel()
        {
            m_IsDevideModel = true;
            // The flag is set before DeviceConfig is fired, so the table-driven device settings
            // are loaded when listeners run.
            GameEntry.Event.FireNow(this, ApplicationEvent.DeviceConfig);
        }

        private void OnVideoFinish(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            m_IsLogoFinish = true;
        }
    }
}
