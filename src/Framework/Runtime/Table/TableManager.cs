/*
 * Holds one loader per game table as public fields, each created along with the manager, and
 * starts all of them with one call. After loading, callers read rows through the fields, such as
 * Item[id]. Each loader reports completion on its own, so LoadAllTables gives the same callback to
 * all 18 of them, and it runs once per table rather than once overall.
 */
using System;
using GameMain.Runtime.Table;

namespace Framework.Runtime.Table
{
    /// <summary>
    /// 表格管理器，负责加载所有表格
    /// </summary>
    public sealed class TableManager : GameModule
    {
        /// <summary>
        /// 文化表
        /// </summary>
        public Culture_TableLoader Culture = new Culture_TableLoader();

        /// <summary>
        /// 文化市场价格表
        /// </summary>
        public CultureCost_TableLoader CultureCost = new CultureCost_TableLoader();

        /// <summary>
        /// 定义表
        /// </summary>
        public Define_TableLoader Define = new Define_TableLoader();

        /// <summary>
        /// 新手引导表
        /// </summary>
        public Guide_TableLoader Guide = new Guide_TableLoader();

        /// <summary>
        /// 用户信息表
        /// </summary>
        public Information_TableLoader Information = new Information_TableLoader();

        /// <summary>
        /// 道具配置表
        /// </summary>
        public Item_TableLoader Item = new Item_TableLoader();

        /// <summary>
        /// 多语言表
        /// </summary>
        public Language_TableLoader Language = new Language_TableLoader();

        /// <summary>
        /// 人物类型表
        /// </summary>
        public MobileType_TableLoader MobileType = new MobileType_TableLoader();

        /// <summary>
        /// 礼包表
        /// </summary>
        public Package_TableLoader Package = new Package_TableLoader();

        /// <summary>
        /// 重建表
        /// </summary>
        public Remould_TableLoader Remould = new Remould_TableLoader();

        /// <summary>
        /// 奖励表
        /// </summary>
        public Reward_TableLoader Reward = new Reward_TableLoader();

        /// <summary>
        /// 角色表
        /// </summary>
        public Role_TableLoader Role = new Role_TableLoader();

        /// <summary>
        /// 商店表
        /// </summary>
        public Shop_TableLoader Shop = new Shop_TableLoader();

        /// <summary>
        /// 技能表
        /// </summary>
        public Skill_TableLoader Skill = new Skill_TableLoader();

        /// <summary>
        /// 技能效果表
        /// </summary>
        public SkillEffect_TableLoader SkillEffect = new SkillEffect_TableLoader();

        /// <summary>
        /// 音乐表
        /// </summary>
        public Sound_TableLoader Sound = new Sound_TableLoader();

        /// <summary>
        /// 任务表
        /// </summary>
        public Task_TableLoader Task = new Task_TableLoader();

        /// <summary>
        /// 转盘表
        /// </summary>
        public Turntable_TableLoader Turntable = new Turntable_TableLoader();


        /// <summary>
        /// 加载所有表
        /// </summary>
        /// <param name="callback"></param>
        public void LoadAllTables(Action callback)
        {
            // Every loader gets the same callback, so it runs 18 times: at once for tables already
            // in memory, and for the rest as each load finishes. Counting calls up to
            // GetTableCount shows when all tables are ready.
            Culture.LoadTable(callback);
            CultureCost.LoadTable(callback);
            Define.LoadTable(callback);
            Guide.LoadTable(callback);
            Information.LoadTable(callback);
            Item.LoadTable(callback);
            Language.LoadTable(callback);
            MobileType.LoadTable(callback);
            Package.LoadTable(callback);
            Remould.LoadTable(callback);
            Reward.LoadTable(callback);
            Role.LoadTable(callback);
            Shop.LoadTable(callback);
            Skill.LoadTable(callback);
            SkillEffect.LoadTable(callback);
            Sound.LoadTable(callback);
            Task.LoadTable(callback);
            Turntable.LoadTable(callback);
        }

        /// <summary>
        /// 获得支持的配表数量
        /// </summary>
        /// <returns></returns>
        public int GetTableCount()
        {
            // A fixed count that matches the number of loaders started in LoadAllTables; it has to
            // change whenever a loader field is added or removed.
            return 18;
        }
    }
}
