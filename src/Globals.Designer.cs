using System;

namespace Rain
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
    internal sealed partial class Globals
    {
        
        private static global::Rain.ThisAddIn _ThisAddIn;

        private static ThisRibbonCollection _ThisRibbonCollection;

        private Globals()
        {
        }

        internal static global::Rain.ThisAddIn ThisAddIn
        {
            get
            {
                return global::Rain.Globals._ThisAddIn;
            }
            set
            {
                if ((global::Rain.Globals._ThisAddIn != null))
                {
                    throw new System.NotSupportedException();
                }
                else
                {
                    global::Rain.Globals._ThisAddIn = value;
                }
            }
        }
        
        private static Microsoft.Office.Tools.Factory _factory;
        
        internal static Microsoft.Office.Tools.Factory Factory
        {
            get
            {
                return _factory;
            }
            set
            {
                if ((_factory == null))
                {
                    _factory = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }
        
        internal static ThisRibbonCollection Ribbons
        {
            get
            {
                if ((global::Rain.Globals._ThisRibbonCollection == null))
                {
                    global::Rain.Globals._ThisRibbonCollection = new ThisRibbonCollection(_factory.GetRibbonFactory());
                }
                return global::Rain.Globals._ThisRibbonCollection;
            }
        }
    }
}
