/*
 * Combines a base text with the Index counter into a display name, adding the counter in
 * parentheses only when it is positive.
 */
using System;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Controls;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Rain
{
    partial class Utils
    {
        internal partial class NameString
        {
            /// <summary>
            /// Starts empty rather than null, so an unset name with no positive Index reads as an
            /// empty string.
            /// </summary>
            public string Base = string.Empty;
            public string Name
            {
                get
                {
                    // Base "Slide" with Index 2 gives "Slide(2)", while an Index of zero or below
                    // returns Base unchanged.
                    if (Index > 0) return string.Format("{0}({1})", Base, Index);
                    else return Base;
                }
            }
        }
    }
}
