namespace SG {
    /// <summary>
    /// 重置扩容的类型,增量，或添倍
    /// </summary>
    public enum PoolInflationType
    {
        /// <summary>
        /// 增量(可以简单理解为增加1)
        /// </summary>
        INCREMENT,
        /// <summary>
        /// 添倍(可以简单理解为加倍)
        /// </summary>
        DOUBLE
    };
}
