/*
 * Wraps a late-bound collection of spreads that can be indexed by a VARIANT key, counted through
 * Count, and walked with foreach through IEnumerable.
 */
namespace InDesignServer
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("2407F2DB-4E36-11D1-8047-0060B03C02E4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Spreads : IEnumerable
    {
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0)] get; }
        int Count { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x636e7465)] get; }
    }
}
