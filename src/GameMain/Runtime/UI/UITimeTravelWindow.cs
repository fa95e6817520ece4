/*
 * Shows a time-travel prompt whose text comes from a table value. The free button is registered
 * with the guide model once at init, not on every open. Each button closes the window, and the
 * free button also fires a guide event.
 */
using DG.Tweening;
using UnityEngine;

namespace GameMain.Runtime.UI
{
    public partial class UITimeTravelWindow
    {
        protected override void OnInit()
        {
            base.OnInit();

            GameEntry.Model.GetModel<GuideModel>().RegisterGuide(this, m_FreeBtn.gameObject);
        }
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            int rate = GameEntry.Table.Define.GetInt(31);

            Utility.UGUIAPI.SetLanguage(m_DescText, 10030, rate);
        }

       
        private void OnClickBackBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
        private void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
       
        private void OnClickFreeBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
            // The event fires after the close request, so listeners run with the window already
            // asked to close.
            GameEntry.Event.Fire(this, UIEvent.GuideClickTimeTravel);
        }
    }
}
