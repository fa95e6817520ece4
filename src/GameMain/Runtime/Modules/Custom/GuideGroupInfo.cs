/*
 * Keeps the ordered steps of one guide group and tracks which step is current. Steps added through
 * AddGuideData report completion to FinishGuideStep, which advances CurrentIndex when the current
 * step's SingleTrigger allows it. GetGuideData also skips past steps that are already finished and
 * returns null at the end. The class is pooled: Init sets the group id and index, and Clear
 * empties it for reuse.
 */
using Framework.Runtime;
using System;
using System.Collections.Generic;

namespace GameMain.Runtime.Modules.Custom
{
    /// <summary>
    /// 指引组信息
    /// </summary>
    public class GuideGroupInfo : IReference
    {
        public GuideGroupInfo()
        {
            // The list is created once and emptied by Clear, so a pooled instance keeps reusing
            // it.
            GuideList = new List<GuideData>();
        }

        /// <summary>
        /// 指引组Id
        /// </summary>
        public int GroupId { get; private set; }

        /// <summary>
        /// 指引列表
        /// </summary>
        public List<GuideData> GuideList { get; private set; }

        /// <summary>
        /// 当前指引引索
        /// </summary>
        public int CurrentIndex { get; private set; }

        public void Init(int groupId)
        {
            GroupId = groupId;
            CurrentIndex = 0;
        }

        public void AddGuideData(GuideData guideData)
        {
            // Every step's completion callback is this group's FinishGuideStep. A step reporting
            // completion therefore advances from the current step, which is not necessarily that
            // step.
            guideData.RegisterCallback(FinishGuideStep);
            GuideList.Add(guideData);
        }

        /// <summary>
        /// Steps are ordered by GetSort ascending. CurrentIndex is not reset by sorting.
        /// </summary>
        public void Sort()
        {
            if (GuideList.Count < 2)
            {
                return;
            }

            GuideList.Sort((GuideData dL, GuideData dR) =>
            {
                return dL.GetSort().CompareTo(dR.GetSort());
            });
        }

        /// <summary>
        /// 是否完成
        /// </summary>
        /// <returns></returns>
        public bool IsFinish()
        {
            // An empty group counts as finished.
            var ret = true;
            foreach (var item in GuideList)
            {
                if (!item.IsFinish)
                {
                    ret = false;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 获取当前指引的数据
        /// </summary>
        public GuideData GetGuideData()
        {
            // Steps finished in an earlier session are passed over, so a restart resumes at the
            // first unfinished step.
            while (CurrentIndex < GuideList.Count && GuideList[CurrentIndex].IsFinish)
            {
                CurrentIndex++;
            }

            // Once past the last step, this returns null.
            if (CurrentIndex >= GuideList.Count)
            {
                return null;
            }

            return GuideList[CurrentIndex];
        }

        public void Clear()
        {
            GroupId = 0;
            GuideList.Clear();
            CurrentIndex = 0;
        }

        /// <summary>
        /// 获取当前指引的类型
        /// </summary>
        public EGuideType GetGuideType()
        {
            // Any non-empty group is a weak guide.
            if (GuideList.Count < 1)
            {
                return EGuideType.None;
            }

            return EGuideType.WeakGuide;
        }

        /// <summary>
        /// 完成指引步骤
        /// </summary>
        private void FinishGuideStep()
        {
            // The index moves on only when the current step's SingleTrigger returns true. Past the
            // end of the list, the call does nothing.
            if (CurrentIndex < GuideList.Count)
            {
                if (GuideList[CurrentIndex].SingleTrigger())
                {
                    CurrentIndex++;
                }
            }
        }
    }
}
