using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [DefaultMember("Item")]
    [Guid("00020958-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Paragraphs
    {
    }

    [DefaultMember("Text")]
    [Guid("0002095E-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Range
    {
    }

    [DefaultMember("Caption")]
    [Guid("00020962-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Window
    {
    }
}
