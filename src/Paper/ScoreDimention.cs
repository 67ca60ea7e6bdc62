namespace Rain.Paper
{
    /// <summary>
    /// 评分维度
    /// </summary>
    public enum ScoreDimention
    {
        /// <summary>
        /// 标签
        /// </summary>
        Tag = 0,
        /// <summary>
        /// 位置
        /// </summary>
        Location = 1
    }
}
