/*
 * Named set of UI paths that can be closed together: Add records each path once, Close asks the
 * manager to close the members currently shown, and Clear empties the set for pooled reuse while
 * keeping the same list object.
 */
using System.Collections.Generic;

namespace Framework.Runtime.UI.Path
{
    public class UIGroup : IReference
    {
        private UIManager Manager;
        public UIGroup()
        {
            MemberList = new List<UIPathData>();
        }
        
        public string Name { get; private set; }
        
        public List<UIPathData> MemberList { get; private set; }

        public void Init(string groupName, UIManager manager)
        {
            Name = groupName;
            Manager = manager;
        }
        
        public void Add(UIPathData pathData)
        {
            // UIPathData does not override equality here, so this compares references and two
            // separate objects for the same prefab are both added.
            if (MemberList.Contains(pathData))
            {
                return;
            }
            MemberList.Add(pathData);
        }

        //关闭在打开的面板
        public void Close()
        {   
            foreach (var path in MemberList)
            {
                // Members not currently shown are skipped rather than closed.
                if(Manager.IsUIShow(path) == false) continue;
                Manager.CloseWindow(path);
            }
        }
        
        public void Clear()
        {
            Name = string.Empty;
            if (MemberList != null)
            {
                MemberList.Clear();
            }
        }
    }
}
