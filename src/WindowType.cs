namespace Rain
{
    /// <summary>
    /// Pages of NTWin that ShowWin opens; the values are NTWin's page slot indexes.
    /// </summary>
    public static class WindowType
    {
        public const int RPad = 0;          // NTWin.RainPad_Ctrl
        public const int DanmuPreview = 3;  // NTWin.DanmakuCurtain_Ctrl
        public const int Teacher = 5;       // NTWin.SharedVersion_Ctrl
    }
}
