using Framework.Runtime;
using Framework.Runtime.Modules;
using Utility;

namespace GameMain.Runtime.Modules.Control
{
    /// <summary>
    /// 限时礼包创建: one limited-time gift per Shop row with a Trigger. Each starts closed, so
    /// LimitGiftOpenControl can open it when its part unlocks or is full.
    /// </summary>
    public class LimitGiftControl : ControlBase
    {
        public LimitGiftControl()
        {
        }

        public void Create()
        {
            foreach (var shop in GameEntry.Table.Shop.GetAll())
            {
                if (string.IsNullOrEmpty(shop.Trigger) || shop.Trigger == "0")
                {
                    continue;
                }

                var giftData = ReferencePool.Acquire<GiftData>();
                giftData.SetId(shop.Id);
                giftData.SetGiftType(EGiftType.LimitTime);
                giftData.SetGiftStatus(EGiftStatus.Close);

                var json = JsonUtils.ToJson(giftData);
                ReferencePool.Release(giftData);
                GameEntry.Model.UpdateModelData(EModuleType.Gift, json);
            }
        }
    }
}
