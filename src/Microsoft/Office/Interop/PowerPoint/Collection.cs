using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// The base of PowerPoint's collections; each collection declares its own members.
    /// </summary>
    [Guid("91493450-5A91-11CF-8700-00AA0060263B")]
    [ComImport]
    public interface Collection
    {
    }
}
