/*
 * Keeps gift records and, from a timer registered in OnInit, polls every open gift and fires a
 * time-refresh event for each. Limited-time gifts can be listed two ways: only those IsShow
 * currently reports as shown, or all of them sorted by GetSort.
 */
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Table;

namespace GameMain.Runtime
{
    public class GiftModel : ModelBase<GiftData>
    {
        public override EModuleType ModuleType
        {
            get
            {
                return EModuleType.Gift;
            }
        }

        protected override void OnInit()
        {
            base.OnInit();
            // UpdateTime is scheduled here, so polling starts when the model initialises.
            GameEntry.Timer.AddTimer(this,1000,0,UpdateTime);
        }

        private void UpdateTime()
        {
            foreach (var giftData in m_data.Values)
            {
                if (giftData.GiftStatus==EGiftStatus.Open)
                {
                    // The return value of IsShow is not used here.
                    giftData.IsShow();
                    // The event fires once per open gift, so three open gifts give three events
                    // per tick.
                    GameEntry.Event.Fire(this, UIEvent.RefreshLimitGiftTime);
                }
            }
        }

        /// <summary>
        /// 是否展示限时礼包
        /// </summary>
        public bool IsShowLimitGift()
        {
            var list=GetLimitTimeGift();
            // Builds the full filtered list just to test whether it is empty.
            return list.Count > 0;
        }

        /// <summary>
        /// 获取所有限时礼包
        /// </summary>
        public List<GiftData> GetLimitTimeGift()
        {
            List<GiftData> limits=new List<GiftData>();
            foreach (var giftData in m_data)
            {
                if (giftData.Value.GiftType == EGiftType.LimitTime&&giftData.Value.IsShow())
                {
                    limits.Add(giftData.Value);
                }
            }
            return limits;
        }

        public List<GiftData> GetLimitGifts()
        {
            List<GiftData> limits=new List<GiftData>();
            foreach (var giftData in m_data)
            {
                if (giftData.Value.GiftType == EGiftType.LimitTime)
                {
                    limits.Add(giftData.Value);
                }
            }
            //排序
            limits.Sort((itemL,itemR)=>itemL.GetSort().CompareTo(itemR.GetSort()));
            return limits;
        }




    }
}
