/*
 * Shows the reward for one package row and lets the player unlock it by watching an ad. OnOpen
 * resolves the package's reward and item row and resets the panel. Clicking the open button fires
 * an ad-start event, and a matching ad-finished event sets the opened flag and plays the open
 * animation. Closing through either the close or the ok button grants the reward only if that flag
 * is set, then reopens the floating box window. The ad-finished listener is attached only while
 * the window is enabled.
 */
using DG.Tweening;
using Framework.Runtime.UI;
using UnityEngine.UI;
using UnityEngine;

namespace GameMain.Runtime.UI
{
    public class UIBoxWindow : UIWindow, IPointClick
    {
        /// <summary>
        /// Id shared by the DOTween animations that play the opening; they are rewound on open and
        /// restarted after the ad.
        /// </summary>
        private const string Str_Box_Tween = "Box_Open";

        private Table.Tab_Package table;
        private Modules.Custom.ItemInfo reward;
        /// <summary>
        /// True only between a matching ad-finished event and the next GetPrize; it decides whether
        /// closing grants the reward.
        /// </summary>
        private bool opened;

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            table = context as Table.Tab_Package;
            // On any of these early returns the panel keeps what the previous opening showed, and
            // opened is not reset.
            if (table == null)
            {
                return;
            }

            reward = GameEntry.Table.Package.GetReward(table.Id);
            if (reward == null)
            {
                return;
            }

            Table.Tab_Item tabItem = GameEntry.Table.Item[reward.ItemId];
            if (tabItem == null)
            {
                return;
            }

            m_PanelTween.DORewindAllById(Str_Box_Tween);

            Utility.UGUIAPI.SetLanguage(m_NameUpText, table.NameKeyUp);
            Utility.UGUIAPI.SetLanguage(m_NameDownText, table.NameKeyDown);
            Utility.UGUIAPI.LoadImageInAtlas(m_IconImage, tabItem.Icon);
            // Builds the item name followed by a coloured rich-text "+count"; a count of 50
            // appends "+50".
            Utility.UGUIAPI.SetText(m_AddText, GameEntry.Table.Language.GetString(tabItem.Name) + "<color=#00D8FF>+" + reward.ItemCount + "</color>");
            // Moving the open button to the last sibling draws it above the other children, so it
            // is the visible, clickable control until the ad finishes.
            m_OpenBtn.transform.SetAsLastSibling();

            opened = false;
        }

        public override void OnEnable()
        {
            base.OnEnable();

            GameEntry.Event.Subscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
        }

        public override void OnDisable()
        {
            base.OnDisable();

            GameEntry.Event.Unsubscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
        }

        void OnPlayAdFinish(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.PlayAdvertFinish);
                return;
            }

            Framework.Runtime.EventData<object, int> eventT = eventArgs as Framework.Runtime.EventData<object, int>;
            if (eventT == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型", EventID.PlayAdvertFinish);
                return;
            }

            // Only ad results whose DataT is this window instance count; all others are ignored.
            if (!eventT.DataT.Equals(this))
            {
                return;
            }

            opened = true;

            // 打开按钮在下
            m_OpenBtn.transform.SetAsFirstSibling();

            // Plays the opening from its start; the rewind in OnOpen lets it play again on the
            // next opening.
            m_PanelTween.DORestartAllById(Str_Box_Tween);
        }

        void OnClickMaskBtn()
        {
        }

        void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);

            GetPrize();
        }

        void OnClickOkBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);

            GetPrize();
        }

        void OnClickOpenBtn()
        {
            // Fires with this window as sender and the package id; OnPlayAdFinish accepts a result
            // only if its DataT matches this window.
            GameEntry.Event.Fire(this, EventID.PlayAdvertStart, table.Id);
        }

        private void GetPrize()
        {
            if (opened)
            {
                // 给予奖励
                GameEntry.Event.Fire(this, EventID.AddItem, reward, EItemSource.Box);
                // Clearing the flag right after granting means a second call grants nothing.
                opened = false;

                // 奖励飞Coin
                if (reward.ItemId == 1)
                {
                    // Item id 1 fires the coin fly event and id 2 the diamond one, both starting
                    // at the icon's position with the count cast to int; other items fly nothing.
                    GameEntry.Event.Fire(this, UIEvent.FlyCoinAnimation, (int)reward.ItemCount, m_IconImage.transform.position);
                }
                else if (reward.ItemId == 2)
                {
                    GameEntry.Event.Fire(this, UIEvent.FlyDiamondAnimation, (int)reward.ItemCount, m_IconImage.transform.position);
                }
            }

            // 打开波动信息界面
            GameEntry.UI.OpenWindow(UIInfo.UIBoxFloatWindow);
        }

        protected Text m_NameUpText { get; private set; }
        protected Text m_NameDownText { get; private set; }
        protected Text m_AddText { get; private set; }
        protected Image m_BodyImage { get; private set; }
        protected Image m_FlashImage { get; private set; }
        protected Image m_IconImage { get; private set; }
        protected Image m_CoverImage { get; private set; }
        protected Button m_MaskBtn { get; private set; }
        protected Button m_CloseBtn { get; private set; }
        protected Button m_OkBtn { get; private set; }
        protected Button m_OpenBtn { get; private set; }
        protected DOTweenAnimation m_PanelTween { get; private set; }

        /// <summary>
        /// Widgets are taken from the bridge arrays by index, so these slots must match the
        /// prefab's order.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_NameUpText = baseBridge.Texts[0];
            m_NameDownText = baseBridge.Texts[1];
            m_AddText = baseBridge.Texts[2];
            m_BodyImage = baseBridge.Images[0];
            m_FlashImage = baseBridge.Images[1];
            m_IconImage = baseBridge.Images[2];
            m_CoverImage = baseBridge.Images[3];
            m_MaskBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_OkBtn = baseBridge.Buttons[2];
            m_OpenBtn = baseBridge.Buttons[3];
            m_PanelTween = baseBridge.DOTweenAnimations[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_NameUpText = null;
            m_NameDownText = null;
            m_AddText = null;
            m_BodyImage = null;
            m_FlashImage = null;
            m_IconImage = null;
            m_CoverImage = null;
            m_MaskBtn = null;
            m_CloseBtn = null;
            m_OkBtn = null;
            m_OpenBtn = null;
            m_PanelTween = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_MaskBtn.gameObject)
            {
                OnClickMaskBtn();
                return;
            }
            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
            if (button == m_OkBtn.gameObject)
            {
                OnClickOkBtn();
                return;
            }
            if (button == m_OpenBtn.gameObject)
            {
                OnClickOpenBtn();
                return;
            }
        }
    }
}
