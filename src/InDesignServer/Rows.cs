/*
 * Wraps a late-bound row collection. Each row reached through the indexer arrives as untyped
 * IDispatch, so Height, VerticalJustification and Cells on it bind at run time.
 */
namespace InDesignServer
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("C4B2153C-014C-4AA7-AED0-510F6C770F19"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Rows : IEnumerable
    {
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] get; }
        int Count { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x636e7465)] get; }
    }
}
