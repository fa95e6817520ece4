/*
 * A pooled pair of item id and unsigned count, filled by Init and reset to zero by Clear.
 * RoleAttrControl reads it as a role's unlock price, looking for id 1 when paying with coin and id
 * 2 when paying with diamond.
 */
using Framework.Runtime;

namespace GameMain.Runtime.Modules.Custom
{
    /// <summary>
    /// 道具信息
    /// </summary>
    public class ItemInfo : IReference
    {
        public ItemInfo()
        {
        }

        /// <summary>
        /// 道具id, 金币1，钻石2
        /// </summary>
        public int ItemId { get; private set; }

        /// <summary>
        /// 道具数量
        /// </summary>
        public ulong ItemCount { get; private set; }


        public void Init(int itemId, ulong itemCount)
        {
            ItemId = itemId;
            ItemCount = itemCount;
        }

        public void Clear()
        {
            ItemId = 0;
            ItemCount = 0;
        }
    }
}
