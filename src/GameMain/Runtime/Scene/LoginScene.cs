/*
 * Drives login when the login scene is entered. It clears leftover UI when arriving from scene
 * 10002, makes sure the background and launch windows are up, and then asks the platform SDK to
 * log in. A failed SDK result shows a tip whose OK action retries the login, so the flow repeats
 * until the SDK reports success. On success the account is saved to settings and module data is
 * initialized. The procedure then switches to Register when no account exists, and to Login
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Runtime;
using GameMain.Runtime.Modules.Control;
using GameMain.Runtime.Modules.Control.Game;
using GameMain.Runtime.Procedure;
using Framework.Runtime.Scene;
using Framework.Runtime.UI;
using Newtonsoft.Json.Linq;
using GardeTix;
using Utility;

namespace GameMain.Runtime.Scene
{
    public class LoginScene : SceneBase
    {
        public override int Id => SceneDefine.Login;


        public LoginScene()
        {

        }


        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);

            // All eight UI layers are emptied only when the previous scene was 10002; arriving
            // from any other scene leaves existing windows open.
            if (GameEntry.Scene.IsLastScene(10002))
            {
                GameEntry.UI.HandleLayerFunction(LayerType.VIEWLayer, LayerFunctionType.CloseAllUI);
                GameEntry.UI.HandleLayerFunction(LayerType.VIEWGroupLayer, LayerFunctionType.CloseAllUI);
                GameEntry.UI.HandleLayerFunction(LayerType.AnimationLayer, LayerFunctionType.CloseAllUI);
                GameEntry.UI.HandleLayerFunction(LayerType.POPLayer, LayerFunctionType.CloseAllUI);
                GameEntry.UI.HandleLayerFunction(LayerType.POPGroupLayer, LayerFunctionType.CloseAllUI);
                GameEntry.UI.HandleLayerFunction(LayerType.TIPLayer, LayerFunctionType.CloseAllUI);
                GameEntry.UI.HandleLayerFunction(LayerType.GUIDELayer, LayerFunctionType.CloseAllUI);
                GameEntry.UI.HandleLayerFunction(LayerType.NETLayer, LayerFunctionType.CloseAllUI);
            }

            if (!GameEntry.UI.IsUIShow(UIInfo.UIBGWindow))
            {
                GameEntry.UI.OpenWindow(UIInfo.UIBGWindow);
            }
            // If the launch window still has to be opened, SDKLogin is handed to OpenWindow as a
            // delegate instead of being called here. If the window is already shown, login starts
            // at once.
            if (!GameEntry.UI.IsUIShow(UIInfo.UILaunchWindow))
            {
                GameEntry.UI.OpenWindow(UIInfo.UILaunchWindow, null, SDKLogin);
            }
            else
            {
                SDKLogin();
            }
        }

        private void SDKLogin()
        {
            // The SDK result arrives as a JSON string. An errorCode of 0 means success, and any
            // other value goes to the retry tip.
            PlatformManager.GetInstance().SDKLogin(null, result =>
            {
                GameEntry.Logger.Info("LoginCallback:" + result);
                var jObject = JsonUtils.ToObject<JObject>(result);

                var errorCode = jObject.GetInt("errorCode");
                if (errorCode != 0)
                {
                    GameEntry.Logger.Error("SDK登陆失败！");
                    ShowFailedTip();
                }
                else
                {
                    var account = jObject.GetString("account");
                    GameEntry.Logger.Info("登陆返回唯一ID： account :" + account);

                    // The account is stored before LoadUserData switches procedure, so it is
                    // already saved when the next procedure starts.
                    GameEntry.Setting.SetString(EGameConfig.UserAccount, account);

                    LoadUserData();

                    // The login event is logged only after the procedure change has been
                    // requested.
                    PlatformManager.GetInstance().LogEventLogin();

                }
            });
        }

        private void ShowFailedTip()
        {
            // The warning has an OK button and no close button, so the only way out is a retry,
            // and each retry can end up here again.
            GameEntry.UI.WarnWithOkOnlyWithoutClose(ELanguage.FriendlyTip, 9, () =>
            {
                SDKLogin();
            });
        }

        /// <summary>
        /// LogicErrorControl is entered and every module's data is initialized before the account
        /// list is read, so the account count is taken after that load.
        /// </summary>
        private void LoadUserData()
        {
            GameEntry.Control.GetControl<LogicErrorControl>().Enter();
            LoadModuleData();
            List<AccountData> userAccounts = GameEntry.Model.GetModel<AccountModel>().GetAll();
            // An empty account list sends the player to registration; one or more accounts send
            // them to login.
            if (userAccounts.Count < 1)
            {
                GameEntry.Procedure.Change(ProcedureDefine.Register);
            }
            else
            {
                GameEntry.Procedure.Change(ProcedureDefine.Login);
            }
        }

        private void LoadModuleData()
        {
            // Initializes EModuleType values 1 through 20 in order; 0 and values above 20 are not
            // initialized here.
            for (int i = 1; i < 21; i++)
            {
                GameEntry.Model.InitModelData((EModuleType) i);
            }
        }
    }
}
