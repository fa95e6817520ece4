namespace Framework.Runtime.Table
{
    /// <summary>
    /// 二进制的数据表格的基类
    /// </summary>
    public abstract class TableData
    {
    }
}
