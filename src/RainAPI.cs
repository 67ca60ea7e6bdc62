/*
 * Declares Rain-wide contracts: API identity (user ID, auth, version, language), data loading,
 * window parenting, short-backed player operation and state codes, and TimeScale.
 */
using System;

namespace Rain
{
    internal interface ILoadingData
    {
        void SetLoadingData(int id);
        void ShowDataResult();
        void ClearData();
        bool IsDataCollectComplete();
    }

    public interface IRainAPI
    {
        int UserID { get; }
        string Auth { get; }
        string Version { get; }
        string Language { get; }
    }

    internal interface IWin
    {
        void SetParent(System.Windows.Window win);
    }

    public enum PlayerOperation : short
    {
        Auto = 0,
        Play = 1,
        Pause = 2,
        Stop = 3
    }

    public enum PlayerState : short
    {
        Unknown = 0,
        NotReady = 1,
        Playing = 2,
        Paused = 3,
        Stopped = 4
    }

    /// <summary>
    /// MINUTE and SECOND stand 60:1, so 3 × (int)MINUTE = 180 = 180 × (int)SECOND.
    /// </summary>
    public enum TimeScale
    {
        MINUTE = 60,
        SECOND = 1,
        UNDEFINE = -1
    }
}
