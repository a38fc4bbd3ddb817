/*
 * Wraps a late-bound collection of page items that offers a default indexer, a count, and foreach
 * enumeration inherited from IEnumerable.
 */
namespace InDesignServer
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("D7D2C131-D321-11D1-AAA2-00C04FA349C7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface PageItems : IEnumerable
    {
        /// <summary>
        /// Each item comes back as an untyped IDispatch, so its members bind only at run time.
        /// </summary>
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] get; }
        int Count { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x636e7465)] get; }
    }
}
