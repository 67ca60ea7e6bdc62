// Stands in for the VSTO runtime's Microsoft.VisualStudio.Tools.Applications.Runtime types that the
// add-in names (StartupObjectAttribute, ICachedDataProvider), and for the calls that the runtime
// makes on the add-in while Office loads and unloads it (IEntryPoint).
using System;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>
    /// Marks the class that the runtime constructs when it loads the add-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
        }
    }

    /// <summary>
    /// The data cache of a host item, that the host hands in through its service provider.
    /// </summary>
    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }

        void FillCachedData(object hostItem);

        void StartCaching(object hostItem, string memberName);

        void StopCaching(object hostItem, string memberName);

        bool IsCached(object hostItem, string memberName);

        bool NeedsFill(object hostItem, string memberName);
    }

    /// <summary>
    /// What the host calls, in this order: Initialize, InitializeDataBindings, CreateRibbonObjects,
    /// FinishInitialization; OnShutdown when it unloads the add-in.
    /// </summary>
    public interface IEntryPoint
    {
        void Initialize();

        void InitializeDataBindings();

        RibbonBase[] CreateRibbonObjects();

        void FinishInitialization();

        void OnShutdown();
    }
}
