/*
 * Preloads three UI window prefabs one after another: OnEnter fills the list and starts the first
 * load, and each load callback adds a loaded GameObject to the UI idle list before starting the
 * next. Once the index passes the end of the list it changes to Default; OnExit empties the list
 * so a later entry does not add each path twice.
 */
using System.Collections.Generic;
using Framework.Runtime.Procedure;
using Framework.Runtime.UI;

namespace GameMain.Runtime.Procedure.Launch
{
    public class ProcedureLoadAsset : ProcedureBase
    {
        public override int Id { get { return ProcedureDefine.LoadAsset; } }

        private List<UIPathData> m_UIPathList = new List<UIPathData>();

        private int m_Index;

        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            m_Index = 0;
            GameEntry.Sound.PlaySound(SoundDefine.Loading);

            m_UIPathList.Add(UIInfo.UIMainWindow);
            m_UIPathList.Add(UIInfo.UIMainPartListWindow);
            m_UIPathList.Add(UIInfo.UIMainSkillListWindow);
            LoadUIAsset();
        }

        protected override void OnExit()
        {
            base.OnExit();
            m_UIPathList.Clear();
        }

        private void LoadUIAsset()
        {
            if(m_Index>=m_UIPathList.Count)
            {
                //加载完毕
                GameEntry.Procedure.Change(ProcedureDefine.Default);
                return;
            }

            UIPathData uiPath = m_UIPathList[m_Index];
            
            // The index moves before the load call, so a callback that fires at once still picks
            // the next entry instead of repeating this one.
            m_Index++;
            GameEntry.Resource.LoadAsset(uiPath.Path, uiPath, LoadUIFinish);

        }

        private void LoadUIFinish(object asset, object userData)
        {
            UnityEngine.GameObject obj = asset as UnityEngine.GameObject;
            UIPathData uiPath = userData as UIPathData;
            // A failed or non-GameObject load is skipped, but the chain still goes on to the next
            // path.
            if (obj!=null)
            {
                GameEntry.UI.AddToIdleList(obj, uiPath);
            }
            LoadUIAsset();
        }
    }
}
