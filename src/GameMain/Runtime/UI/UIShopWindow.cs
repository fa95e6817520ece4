/*
 * Shop window that places every shop table entry into vertical sections, one per type, inside a
 * single scroll view, choosing a prefab for each entry, and can scroll to a requested section.
 * AddItems builds the items on the first open and keeps them, so later opens only change gift
 * visibility and scroll. The target section comes from a pooled ShowParam, passed either as the
 * open context or inside a ScrollShop event, and the window returns that object to the pool after
 * reading it. The restore button either asks the platform SDK to restore purchases on the Apple
 * store channel or fires the restore event directly, and hides the restore section on success.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using System.Collections;
using System.Collections.Generic;
using Utility;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace GameMain.Runtime.UI
{
    public class UIShopWindow : UIWindow, IPointClick
    {
        /// <summary>
        /// Each item behaviour implements this. AddItem calls Show with the table row and its item
        /// infos right after it instantiates the matching prefab.
        /// </summary>
        public interface ICustomShow
        {
            void Show(Tab_Shop table, List<ItemInfo> list, bool canClick = true);
        }
        /// <summary>
        /// ScrollTo uses the numeric value directly as an index into arr_types.
        /// </summary>
        public enum EShopType
        {
            Revert,
            Recharge,
            TimeTravel,
            Resources,
            Spin,
            ADForDiamond,
        }
        /// <summary>
        /// Instances come from ReferencePool. Clear resets the target to ADForDiamond, which is
        /// also the section OnOpen scrolls to when no parameter is given.
        /// </summary>
        public class ShowParam : IReference
        {
            public EShopType type;

            public ShowParam()
            {
                // Calling Clear here makes new instances start in the same state as reused ones.
                Clear();
            }
            public void Clear()
            {
                type = EShopType.ADForDiamond;
            }
        }

        private ShopModel shopModel;
        private GameModel gameModel;
        /// <summary>
        /// Section containers, indexed by a table row's Type or by an EShopType value.
        /// </summary>
        private VerticalLayoutGroup[] arr_types;
        /// <summary>
        /// For each type, holds the horizontal row that is still taking single-info items, or null
        /// when the next such item must start a new row.
        /// </summary>
        private UIShopHorizontalBehaviour[] arr_horLayout;
        private List<Tab_Shop> list_tables;


        /// <summary>
        /// Set on the first AddItems call and never cleared, so items are built only once per
        /// window instance.
        /// </summary>
        private bool bAddItems = false;
        private CoroutineBehaviour coroutineBehaviour;

        private bool isShowGift = false;
        /// <summary>
        /// Threshold read from Define entry 35 and compared with the coin production speed to
        /// choose between two gift offers.
        /// </summary>
        private ulong showGiftLimit;

        /// <summary>
        /// Instances created for the four gift entries and kept so that OnOpen can show or hide
        /// them; each one stays null until its entry has been added.
        /// </summary>
        private GameObject gift10020Obj;
        private GameObject gift10023Obj;
        private GameObject gift10021Obj;
        private GameObject gift10022Obj;

        protected override void OnInit()
        {
            base.OnInit();
            shopModel = GameEntry.Model.GetModel<ShopModel>();
            gameModel = GameEntry.Model.GetModel<GameModel>();
            arr_types = new VerticalLayoutGroup[7];
            // These layouts are read here, so InitWidget must already have bound them.
            arr_types[0] = m_Type0VLayout;
            arr_types[1] = m_Type1VLayout;
            arr_types[2] = m_Type2VLayout;
            arr_types[3] = m_Type3VLayout;
            arr_types[4] = m_Type4VLayout;
            arr_types[5] = m_Type5VLayout;
            arr_types[6] = m_Type1VLayout; //类型6用上面的类型1的显示
            // Has the same length as arr_types, so every accepted type index also has a row slot.
            arr_horLayout = new UIShopHorizontalBehaviour[arr_types.Length];
            list_tables = GameEntry.Table.Shop.GetAllShop();
            // The coroutine host is obtained here and released in OnDestroy; OnClose only stops
            // the coroutines running on it.
            coroutineBehaviour = GameEntry.Coroutine.GetCoroutine(this);
            showGiftLimit = GameEntry.Table.Define.GetUInt64(35);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameEntry.Coroutine.Release(coroutineBehaviour);
        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            var scroll = EShopType.ADForDiamond;
            // Any context that is not a ShowParam, including null, keeps the default ADForDiamond
            // target. The parameter goes back to the pool as soon as it has been read, so the
            // caller must not use it after opening the window.
            if(context is ShowParam param)
            {
                scroll = param.type;
                ReferencePool.Release(param);
            }
            isShowGift = false;
            // StartCoroutine runs ScrollTo up to its first yield right away. On the first open
            // bAddItems is still false at that point, so the scroll waits one frame, and by then
            // AddItems below has built the sections.
            coroutineBehaviour.StartCoroutine(ScrollTo(scroll));
            AddItems();
            // Matches the Unsubscribe in OnClose, so the handler is attached only while the window
            // is open.
            GameEntry.Event.Subscribe(UIEvent.ScrollShop, OnScrollHandler);

            //显示礼包
            if(gameModel.CoinProduceSpeed > showGiftLimit)
            {
                // Above the threshold the 10020 gift is shown and the 10023 gift hidden; at or
                // below it the reverse holds.
                UnityAPI.SetActive(gift10020Obj, true);
                UnityAPI.SetActive(gift10023Obj, false);
            }
            else
            {
                UnityAPI.SetActive(gift10020Obj, false);
                UnityAPI.SetActive(gift10023Obj, true);
            }

            long showHideItems = -1;
            bool showGiftBox = false;
            // Gifts are shown only when the remote config value showgift exists and is positive
            // and the app runs on an iPhone player. For example, a value of 1 on Android still
            // leaves showGiftBox false.
            if(PlatformManager.GetInstance().TryGetRemoteConfigValueByLong("showgift", out showHideItems))
                showGiftBox = showHideItems > 0;
            else
                showGiftBox = false;
            if(Application.platform != UnityEngine.RuntimePlatform.IPhonePlayer)
                showGiftBox = false;
            // When enabled, all four gift objects are shown and the threshold choice above is
            // overridden. Otherwise only 10021 and 10022 are hidden, and the threshold choice
            // stands.
            if(showGiftBox)
            {
                UnityAPI.SetActive(gift10020Obj, true);
                UnityAPI.SetActive(gift10021Obj, true);
                UnityAPI.SetActive(gift10022Obj, true);
                UnityAPI.SetActive(gift10023Obj, true);
            }
            else
            {
                UnityAPI.SetActive(gift10021Obj, false);
                UnityAPI.SetActive(gift10022Obj, false);
            }
            UnityAPI.SetActive(m_Type1VLayout, false);//隐藏直接生效
        }

        protected override void OnClose()
        {
            base.OnClose();
            // Stops any ScrollTo that is still waiting, so it cannot move the content after the
            // window has closed.
            coroutineBehaviour.StopAllCoroutines();
            GameEntry.Event.Unsubscribe(UIEvent.ScrollShop, OnScrollHandler);
        }
        
        private void OnScrollHandler(object sender, GameEventArgs e)
        {
            // Events with any other payload type are ignored. As in OnOpen, the carried ShowParam
            // goes back to the pool once its type has been read.
            if (e is EventData<ShowParam> eventData)
            {
                coroutineBehaviour.StartCoroutine(ScrollTo(eventData.Data.type));
                ReferencePool.Release(eventData.Data);
            }
        }

        private IEnumerator ScrollTo(EShopType type)
        {
            if (!bAddItems)
            {
                yield return null;
            }

            var t = (int) type;
            // A type at or beyond the number of sections ends the coroutine without scrolling.
            if (t >= arr_types.Length)
            {
                yield break;
            }

            var rt = arr_types[t].GetComponent<RectTransform>();
            if (rt == null)
            {
                yield break;
            }

            // maxY is the furthest the content can move. For example, content 2000 high in an 800
            // viewport gives 1200. With rt.rect.y at -100 and rt.localPosition.y at -1500, desY is
            // 1400, which is clamped to 1200 so the view stops at the bottom. Only the upper bound
            // is clamped.
            float vHeight = m_SrScrollRect.viewport.rect.height;
            float cHeight = m_SrScrollRect.content.rect.height;
            float maxY = cHeight - vHeight;
            var desY = rt.rect.y - rt.localPosition.y;
            desY = Mathf.Min(maxY, desY);
            m_SrScrollRect.content.anchoredPosition = desY * Vector2.up;
        }

        private void AddItems()
        {
            // The bAddItems guard keeps repeated opens from adding the same children again.
            if (bAddItems)
            {
                return;
            }
            bAddItems = true;
            for (int i = 0; i < list_tables.Count; i++)
            {
                var table = list_tables[i];

                // Rows whose Type has no section slot are skipped.
                if (table.Type >= arr_types.Length)
                {                   
                    continue;
                }

                AddItem(table, table.Type);
            }

            // Restorable purchase ids are turned into shop table rows and added to section 0,
            // which is shown only when at least one such row exists.
            var revertList = shopModel.GetIdsCanRestore().ConvertAll(item => GameEntry.Table.Shop[item]);
            UnityAPI.SetActive(arr_types[0].transform, revertList.Count > 0);
            revertList.ForEach(item => { AddItem(item, 0); });
        }

        private void AddItem(Tab_Shop table, int type)
        {
            var vLayout = arr_types[type];
            GameObject obj = null;
            Transform parent = vLayout.transform;
            ICustomShow show = null;
            // The branches below are checked in order, and the first match decides the prefab.
            // Currency 3 or entry 10019 comes first, then any entry with exactly two infos, then
            // each gift entry only while its gift object is unset, then single-info entries, which
            // go into a shared horizontal row. An entry that matches none of these, such as one
            // with three infos, creates nothing.
            var infos = shopModel.GetItemInfos(table.Id);
            if (table.Currency == 3 || table.Id == 10019)
            {
                obj = UnityAPI.AddChild(parent, m_ShopItem_0Obj);
                show = UnityAPI.GetBehaviour<UIShopItemBehaviour_0>(obj);
            } 
            else if (infos.Count == 2)
            {
                obj = UnityAPI.AddChild(parent, m_ShopItem_1Obj);
                show = UnityAPI.GetBehaviour<UIShopItemBehaviour_1>(obj);
            } 
            else if (table.Id == 10020 && gift10020Obj == null)
            {
                obj = UnityAPI.AddChild(parent, m_ShopItem_4Obj);
                show = UnityAPI.GetBehaviour<UIShopItemBehaviour_4>(obj);
                gift10020Obj = obj;
            }
            else if(table.Id == 10021 && gift10021Obj == null) 
            {
                obj = UnityAPI.AddChild(parent, m_ShopItem_4Obj);
                show = UnityAPI.GetBehaviour<UIShopItemBehaviour_4>(obj);
                gift10021Obj = obj;
            }
            else if(table.Id == 10022 && gift10022Obj == null)
            {
                obj = UnityAPI.AddChild(parent, m_ShopItem_4Obj);
                show = UnityAPI.GetBehaviour<UIShopItemBehaviour_4>(obj);
                gift10022Obj = obj;
            }
            else if(table.Id == 10023 && gift10023Obj == null)
            {
                obj = UnityAPI.AddChild(parent, m_ShopItem_4Obj);
                show = UnityAPI.GetBehaviour<UIShopItemBehaviour_4>(obj);
                gift10023Obj = obj;
            }
            else if (infos.Count == 1)
            {
                // A row is created when needed and reused by the following single-info items of
                // the same type. Once CanAdd reports false, the slot is cleared so the next item
                // starts a new row.
                if (arr_horLayout[type] == null)
                {
                    parent = UnityAPI.AddChild(parent, m_ShopHorizontalObj).transform;
                    arr_horLayout[type] = UnityAPI.GetBehaviour<UIShopHorizontalBehaviour>(parent.gameObject);
                }
                else
                {
                    parent = arr_horLayout[type].baseWindow.transform;
                }
                // These two entries use a different prefab but the same behaviour type as the
                // other row items.
                if (table.Id == 10003 || table.Id == 10018)
                {
                    obj = UnityAPI.AddChild(parent, m_ShopItem_3Obj);
                    show = UnityAPI.GetBehaviour<UIShopItemBehaviour_2>(obj);
                }
                else
                {
                    obj = UnityAPI.AddChild(parent, m_ShopItem_2Obj);
                    show = UnityAPI.GetBehaviour<UIShopItemBehaviour_2>(obj);
                }
                if (!arr_horLayout[type].CanAdd())
                {
                    arr_horLayout[type] = null;
                }
            }   
            // show stays null when no branch matched, so nothing is shown for that entry.
            if (show != null)
            {
                show.Show(table, infos);
            }
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            // The indices follow the bridge's registration order, which for the vertical layouts
            // differs from the type order; for example, index 0 holds the type 5 section.
            m_MaskBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_RevertBtn = baseBridge.Buttons[2];
            m_SrScrollRect = baseBridge.ScrollRects[0];
            m_Type5VLayout = baseBridge.VerticalLayoutGroups[0];
            m_Type1VLayout = baseBridge.VerticalLayoutGroups[1];
            m_Type0VLayout = baseBridge.VerticalLayoutGroups[2];
            m_Type2VLayout = baseBridge.VerticalLayoutGroups[3];
            m_Type3VLayout = baseBridge.VerticalLayoutGroups[4];
            m_Type4VLayout = baseBridge.VerticalLayoutGroups[5];
            m_ShopHorizontalObj = baseBridge.Prefabs[0];
            m_ShopItem_0Obj = baseBridge.Prefabs[1];
            m_ShopItem_1Obj = baseBridge.Prefabs[2];
            m_ShopItem_2Obj = baseBridge.Prefabs[3];
            m_ShopItem_3Obj = baseBridge.Prefabs[4];
            m_ShopItem_4Obj = baseBridge.Prefabs[5];
        }
        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_MaskBtn = null;
            m_CloseBtn = null;
            m_RevertBtn = null;
            m_SrScrollRect = null;
            m_Type5VLayout = null;
            m_Type1VLayout = null;
            m_Type0VLayout = null;
            m_Type2VLayout = null;
            m_Type3VLayout = null;
            m_Type4VLayout = null;
            m_ShopHorizontalObj = null;
            m_ShopItem_0Obj = null;
            m_ShopItem_1Obj = null;
            m_ShopItem_2Obj = null;
            m_ShopItem_3Obj = null;
            m_ShopItem_4Obj = null;
        }
        #region Widget
        protected Button m_MaskBtn
        {
            get;
            private set;

        }
        protected Button m_CloseBtn
        {
            get;
            private set;

        }
        protected Button m_RevertBtn
        {
            get;
            private set;

        }
        protected ScrollRect m_SrScrollRect
        {
            get;
            private set;

        }
        protected VerticalLayoutGroup m_Type5VLayout
        {
            get;
            private set;

        }
        protected VerticalLayoutGroup m_Type1VLayout
        {
            get;
            private set;

        }
        protected VerticalLayoutGroup m_Type0VLayout
        {
            get;
            private set;

        }
        protected VerticalLayoutGroup m_Type2VLayout
        {
            get;
            private set;

        }
        protected VerticalLayoutGroup m_Type3VLayout
        {
            get;
            private set;

        }
        protected VerticalLayoutGroup m_Type4VLayout
        {
            get;
            private set;

        }
        protected GameObject m_ShopHorizontalObj
        {
            get;
            private set;

        }
        protected GameObject m_ShopItem_0Obj
        {
            get;
            private set;

        }
        protected GameObject m_ShopItem_1Obj
        {
            get;
            private set;

        }
        protected GameObject m_ShopItem_2Obj
        {
            get;
            private set;

        }
        protected GameObject m_ShopItem_3Obj
        {
            get;
            private set;

        }
        protected GameObject m_ShopItem_4Obj
        {
            get;
            private set;

        }
        #endregion

        /// <summary>
        /// Compares the clicked object with each button's GameObject and calls the first match; an
        /// object that matches none of them is ignored.
        /// </summary>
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
            if (button == m_RevertBtn.gameObject)
            {
                OnClickRevertBtn();
                return;
            }
        }

        private void OnClickMaskBtn()
        {
        }
        private void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
        private void OnClickRevertBtn()
        {
            // On the Apple store channel the restore section is hidden only after the SDK callback
            // returns JSON with errorCode 0. A non-zero code shows a tip, and an empty result or
            // one without errorCode does nothing. Other channels fire the restore event and hide
            // the section at once.
            if (PlatformManager.GetInstance().GetCurrentChannl() == GardeTix.EPlatformChannel.APPLESTORE)
            {
                GameEntry.Logger.Info("AppleStore渠道点击还原购买，需要验证一下非消耗是否可以恢复购买");
                PlatformManager.GetInstance().SDKRestorePurchase((result) =>
                {
                    GameEntry.Logger.Info("AppleStore恢复购买结果:" + result);
                    if (!string.IsNullOrEmpty(result))
                    {
                        Dictionary<string,string> jsonObject = Utility.JsonUtils.ToObject<Dictionary<string, string>>(result);
                        if (jsonObject.ContainsKey("errorCode"))
                        {
                            int errorCode = int.Parse(jsonObject["errorCode"]);
                            if (errorCode == 0)
                            {
                                GameEntry.Logger.Info("还原购买成功");
                                GameEntry.Event.Fire(this, UIEvent.ClickRestoreInShop);
                                UnityAPI.SetActive(arr_types[0].transform, false);
                            }
                            else
                            {
                                GameEntry.Logger.Info("还原购买失败");
                                GameEntry.UI.WarnWithOkOnlyWithoutClose(ELanguage.FriendlyTip,12);
                            }

                        }
                    }
                });
            }
            else
            {
                GameEntry.Logger.Info("还原购买");
                GameEntry.Event.Fire(this, UIEvent.ClickRestoreInShop);
                UnityAPI.SetActive(arr_types[0].transform, false);
            }
            
        }


        public static ShowParam GetParam()
        {
            // Callers take an instance from the pool here and pass it as the open context or as
            // event data. The window releases it after reading, so the caller must not keep it.
            return ReferencePool.Acquire<ShowParam>();
        }
    }
}
