/*
 * Extension methods on UIManager that open the toast, floating-text and OK/Cancel dialog windows
 * with filled parameter objects. Overloads taking int ids turn them into text through the language
 * table before opening, while string overloads pass the text as given. Toast and floating-text
 * parameters come from the framework reference pool, and dialog parameters come from
 * UIDialogOkAndCancelWindow.GetParam. The dialog helpers differ only in which fields they set: the
 * right-button action, title, content, OK-only type, hidden close button and user data.
 */
using Framework.Runtime.UI;
using UnityEngine;

namespace GameMain.Runtime
{
    public static class UIManagerExtend {
        /// <summary>
        /// 冒泡提示
        /// </summary>
        /// <param name="id"></param>
        public static void Toast(this UIManager Manager, int id) {
            // Looks the id up in the language table, then follows the same Normal toast path as
            // the string overload.
            string content = GameEntry.Table.Language.GetString(id);
            UI.UIToastWindow.ParamData paramData = Framework.Runtime.ReferencePool.Acquire<UI.UIToastWindow.ParamData>();
            paramData.Init(EToastType.Normal, content);
            // Opens through GameEntry.UI rather than the receiver, as the other toast and
            // floating-text overloads do.
            GameEntry.UI.OpenWindow(UIInfo.UIToastWindow, paramData);
        }

        public static void Toast(this UIManager Manager, string data) {
            UI.UIToastWindow.ParamData paramData = Framework.Runtime.ReferencePool.Acquire<UI.UIToastWindow.ParamData>();
            paramData.Init(EToastType.Normal, data);
            GameEntry.UI.OpenWindow(UIInfo.UIToastWindow, paramData);
        } 

        public static void Toast(this UIManager Manager, string data, EMoneyType moneyType) {
            UI.UIToastWindow.ParamData paramData = Framework.Runtime.ReferencePool.Acquire<UI.UIToastWindow.ParamData>();
            // Money toasts pass the currency as its integer value alongside the text.
            paramData.Init(EToastType.Money, data, (int)moneyType);
            GameEntry.UI.OpenWindow(UIInfo.UIToastWindow, paramData);
        }

        /// <summary>
        /// 浮动文本提示
        /// </summary>
        /// <param name="Manager"></param>
        /// <param name="source"></param>
        /// <param name="content"></param>
        public static void FleetText(this UIManager Manager, Transform source, string content) {
            UI.UITextWindow.ParamData paramData = Framework.Runtime.ReferencePool.Acquire<UI.UITextWindow.ParamData>();
            // The source transform is handed to the floating-text window together with the text.
            paramData.Init(source, content);
            GameEntry.UI.OpenWindow(UIInfo.UITextWindow, paramData);
        }

        public static void FleetText(this UIManager Manager, Transform source, string content, EMoneyType moneyType) {
            UI.UITextWindow.ParamData paramData = Framework.Runtime.ReferencePool.Acquire<UI.UITextWindow.ParamData>();
            paramData.Init(source, content, moneyType);
            GameEntry.UI.OpenWindow(UIInfo.UITextWindow, paramData);
        }

        /// <summary>
        /// 钻石不足，请前往商城购买 （id 403005）
        /// </summary>
        /// <param name="manager"></param>
        public static void WarnDiamondNotEnough(this UIManager manager) {
            UI.UIDialogOkAndCancelWindow.ShowParam showParam = UI.UIDialogOkAndCancelWindow.GetParam();
            // The OK lambda captures manager. If the shop is already open, it fires ScrollShop
            // with the ADForDiamond type so the open window scrolls; otherwise it opens the shop.
            showParam.rightAction = ()=> {
                if (manager.IsUIShow(UIInfo.UIShopWindow)) {
                    UI.UIShopWindow.ShowParam param = UI.UIShopWindow.GetParam();
                    param.type = UI.UIShopWindow.EShopType.ADForDiamond;
                    GameEntry.Event.Fire(manager, UIEvent.ScrollShop, param);
                } else {
                    manager.OpenWindow(UIInfo.UIShopWindow);
                }
            };

            // Title and content come from fixed language-table ids.
            showParam.title = GameEntry.Table.Language.GetString(403004);
            showParam.content = GameEntry.Table.Language.GetString(403005);

            manager.OpenWindow(UIInfo.UIDialogOkAndCancelWindow, showParam);
        }

        /// <summary>
        /// 弹出确认窗口
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="okAction"></param>
        public static void WarnWithOkAndCancel(this UIManager manager, string title, string content, System.Action okAction) {
            UI.UIDialogOkAndCancelWindow.ShowParam showParam = UI.UIDialogOkAndCancelWindow.GetParam();
            // okAction becomes the right-button action, and the type is left as GetParam returns
            // it, unlike in the OK-only helpers.
            showParam.rightAction = okAction;
            showParam.title = title;
            showParam.content = content;
            manager.OpenWindow(UIInfo.UIDialogOkAndCancelWindow, showParam);
        }

        /// <summary>
        /// 弹出确认窗口
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="okAction"></param>
        public static void WarnWithOkAndCancel(this UIManager manager, int title, int content, System.Action okAction) {
            UI.UIDialogOkAndCancelWindow.ShowParam showParam = UI.UIDialogOkAndCancelWindow.GetParam();
            showParam.rightAction = okAction;
            showParam.title = GameEntry.Table.Language.GetString(title);
            showParam.content = GameEntry.Table.Language.GetString(content);
            manager.OpenWindow(UIInfo.UIDialogOkAndCancelWindow, showParam);
        }

        /// <summary>
        /// 弹出确认窗口
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="okAction"></param>
        public static void WarnWithOkOnly(this UIManager manager, string title, string content, System.Action okAction) {       
            UI.UIDialogOkAndCancelWindow.ShowParam showParam = UI.UIDialogOkAndCancelWindow.GetParam();
            showParam.rightAction = okAction;
            showParam.title = title;
            showParam.content = content;           
            // The OkOnly type is what sets this apart from WarnWithOkAndCancel; the other fields
            // match.
            showParam.type = UI.UIDialogOkAndCancelWindow.EType.OkOnly;
            manager.OpenWindow(UIInfo.UIDialogOkAndCancelWindow, showParam);
        }

        /// <summary>
        /// 弹出确认窗口
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="okAction"></param>
        public static void WarnWithOkOnlyWithoutClose(this UIManager manager, string title, string content, System.Action okAction,object userData) {
            UI.UIDialogOkAndCancelWindow.ShowParam showParam = UI.UIDialogOkAndCancelWindow.GetParam();
            showParam.rightAction = okAction;
            showParam.title = title;
            showParam.content = content;
            // Hides the close button, and userData is attached to the parameters for the window.
            showParam.showCloseBtn = false;
            showParam.type = UI.UIDialogOkAndCancelWindow.EType.OkOnly;
            showParam.userData = userData;
            manager.OpenWindow(UIInfo.UIDialogOkAndCancelWindow, showParam);
        }

        /// <summary>
        /// 弹出确认窗口
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="okAction"></param>
        public static void WarnWithOkOnly(this UIManager manager, int title, int content, System.Action okAction) {
            UI.UIDialogOkAndCancelWindow.ShowParam showParam = UI.UIDialogOkAndCancelWindow.GetParam();
            showParam.rightAction = okAction;
            showParam.title = GameEntry.Table.Language.GetString(title);
            showParam.content = GameEntry.Table.Language.GetString(content);
            showParam.type = UI.UIDialogOkAndCancelWindow.EType.OkOnly;
            manager.OpenWindow(UIInfo.UIDialogOkAndCancelWindow, showParam);
        }

        /// <summary>
        /// okAction defaults to null, in which case no right-button action is set.
        /// </summary>
        public static void WarnWithOkOnlyWithoutClose(this UIManager manager, int title, int content, System.Action okAction = null) {
            UI.UIDialogOkAndCancelWindow.ShowParam showParam = UI.UIDialogOkAndCancelWindow.GetParam();
            showParam.rightAction = okAction;
            // A title id of 0 skips the lookup and leaves whatever title GetParam supplied.
            if (title != 0)
            {
                showParam.title = GameEntry.Table.Language.GetString(title);
            }
            showParam.content = GameEntry.Table.Language.GetString(content);
            showParam.showCloseBtn = false;
            showParam.type = UI.UIDialogOkAndCancelWindow.EType.OkOnly;
            manager.OpenWindow(UIInfo.UIDialogOkAndCancelWindow, showParam);
        }
    }
}
