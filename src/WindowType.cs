namespace Rain
{
    /// <summary>
    /// Pages of NTWin that ShowWin opens; the values are NTWin's page slot indexes.
    /// </summary>
    public static class WindowType
    {
        public const int RPad = NTWin.DanmakuCurtain_Ctrl;
        public const int DanmuPreview = NTWin.DanmakuCurtain_Ctrl;
        public const int Teacher = NTWin.SharedVersion_Ctrl;
    }
}
