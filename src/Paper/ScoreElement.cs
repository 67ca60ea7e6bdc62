namespace Rain.Paper
{
    /// <summary>
    /// 可评分元素
    /// </summary>
    public enum ScoreElement
    {
        /// <summary>
        /// 题目主体
        /// </summary>
        ProblemBody = 0,
        /// <summary>
        /// 选择题选项之类的东西
        /// </summary>
        ProblemItem = 1
    }
}
