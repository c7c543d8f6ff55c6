namespace XUIFW
{
    /// <summary>
    /// 用于XUI事件监听，监听除点击事件之外的事件
    /// </summary>
    public interface IXUIEventHandler
    {
        /// <summary>
        /// 监听事件
        /// </summary>
        /// <param name="type">事件类型</param>
        /// <param name="data">传递参数</param>
        void OnEvent(int type, params object[] data);
    }
}
