using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Method order and DispIds follow the COM vtable. Members cannot be reordered or left out
    /// between ones that are used.
    /// </summary>
    [Guid("914934DC-5A91-11CF-8700-00AA0060263B")]
    [ComImport]
    public interface TimeLine
    {
        void _VtblGap1_2();

        [DispId(2003)]
        Sequence MainSequence { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2004)]
        Sequences InteractiveSequences { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
    }
    /// <summary>
    /// 表示序列的集合
    /// </summary>
    [DefaultMember("Item")]
    [Guid("914934DD-5A91-11CF-8700-00AA0060263B")]
    [ComImport]
    public interface Sequences : Collection
    {
        /// <summary>
        /// DispId -4 is the standard COM enumerator id; the custom marshaler turns IEnumVARIANT
        /// into an IEnumerator, so foreach works.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// 代表放映幻灯片时以指定的操作执行的一系列动画效果。
    /// </summary>
    [DefaultMember("Item")]
    [Guid("914934DE-5A91-11CF-8700-00AA0060263B")]
    [ComImport]
    public interface Sequence : Collection
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();

        void _VtblGap1_1();

        /// <summary>
        /// The collection is read through Count; the enumerator above serves foreach, and the gap
        /// holds the slot of the indexer, which is not declared.
        /// </summary>
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
    }
}
