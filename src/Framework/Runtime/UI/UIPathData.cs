/*
 * Describes a UI prefab to load. The static Init overloads default the group to empty and the
 * instance type to Single, derive Name from the file name, prefix the path with Prefab/UI/, and
 * give each call a fresh Id from a static counter.
 */
namespace Framework.Runtime.UI
{
    public class UIPathData
    {
        #region 属性
        //这个Id是内部自动生成，不用来进行数据序列化与反序列化
        public int Id { get; private set; }
        //UI名字
        public string Name { get; private set; }
        //UI路径
        public string Path { get; private set; }
        //所在组的名字
        public string GroupName { get; private set; }
        //UI将要显示在那个容器
        public LayerType LayerType { get; private set; }
        //实例类型
        public InstanceType InstanceType { get; private set; }
        #endregion

        #region 构造
        public static UIPathData Init(string path, LayerType layerType)
        {
            return Init(path, string.Empty, layerType, InstanceType.Single);
        }
        
        public static UIPathData Init(string path, string groupName, LayerType layerType)
        {
            return Init(path, groupName, layerType, InstanceType.Single);
        }
        
        public static UIPathData Init(string path, LayerType layerType, InstanceType instanceType)
        {
            return Init(path, string.Empty, layerType, instanceType);
        }
        
        public static UIPathData Init(string path, string groupName, LayerType layerType, InstanceType instanceType)
        {
            // The counter starts at 1 and is incremented before use, so the first Id handed out is
            // 2; for example, Init("Main/LoginView.prefab", layer) gives Name "LoginView" and Path
            // "Prefab/UI/Main/LoginView.prefab".
            UIPATHINDEX++;
            return new UIPathData()
            {
                Name = System.IO.Path.GetFileNameWithoutExtension(path),
                Id = UIPATHINDEX,
                Path = $"Prefab/UI/{path}",
                LayerType = layerType,
                InstanceType = instanceType,
                GroupName = groupName
            };
        }
        #endregion

        #region 变量
        /// <summary>
        /// Shared by all instances, so ids are distinct within one run but differ between runs.
        /// </summary>
        private static int UIPATHINDEX = 1;
        #endregion
    }
}
